/*
 * Supplies WPF Image controls for common icons, job tree and relation pictures, control-node
 * pictures and the welcome picture, all loaded by pack URI from the Images folder of the
 * CIRResources assembly. Every public method ignores its argument and chooses one of three files
 * by size, then wraps the ImageSource in a new Image. Load caches each file's frozen BitmapImage
 * under a lock, so repeated calls and other threads share one decoded bitmap.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CIRResources.SImageManager
{
    /// <summary>
    /// 各部分的图片来源。原图不在仓库中：每种尺寸一张空白占位图（Images/），每个枚举值都映射到它。
    /// </summary>
    public static class ImageManager
    {
        private const string Icon16 = "blank16.png", Node32 = "blank32.png", Welcome = "blank_welcome.png";
        /// <summary>
        /// Keyed by file name; entries are never removed.
        /// </summary>
        private static readonly Dictionary<string, ImageSource> cache = new Dictionary<string, ImageSource>();

        private static ImageSource Load(string file)
        {
            lock (cache)
            {
                ImageSource src;
                if (!cache.TryGetValue(file, out src))
                {
                    var bmp = new BitmapImage(new Uri("pack://application:,,,/CIRResources;component/Images/" + file));
                    // Freezing makes the bitmap read-only, so it can be shared across threads and
                    // by every Image that uses it.
                    bmp.Freeze();
                    cache[file] = src = bmp;
                }
                return src;
            }
        }

        /// <summary>
        /// Returns a new Image on each call, because one element can have only one visual parent,
        /// while its Source can be shared.
        /// </summary>
        private static Image ToImage(ImageSource src)
        {
            return new Image { Source = src };
        }

        public static Image CommonICON(ECommonICON icon) { return ToImage(Load(Icon16)); }

        /// <summary>不可用状态的图标：原图以 40% 不透明度绘制</summary>
        public static Image DisabledCommonICON(ECommonICON icon)
        {
            ImageSource src = Load(Icon16);
            var group = new DrawingGroup { Opacity = 0.4 };
            // The rectangle uses the bitmap's Width and Height in device-independent units, so the
            // faded drawing keeps the source size.
            group.Children.Add(new ImageDrawing(src, new Rect(0, 0, src.Width, src.Height)));
            var img = new DrawingImage(group);
            // Frozen for the same reason as the cached bitmaps; the 0.4 group opacity is baked
            // into the drawing.
            img.Freeze();
            return ToImage(img);
        }

        public static Image GetJobTreeImageDefault(EJobNodeImageType type) { return ToImage(Load(Icon16)); }

        public static Image GetJobRelationImageDefault(EJobNodeImageType type) { return ToImage(Load(Node32)); }

        public static Image GetJobTreeImageUserDefine(string picName) { return ToImage(Load(Icon16)); }

        public static Image GetJobRelationImageUserDefine(string picName) { return ToImage(Load(Node32)); }

        public static Image CtlNodePicture(ECtlNode node) { return ToImage(Load(Node32)); }

        public static Image WelcomePicture(EWelcomePicture picture) { return ToImage(Load(Welcome)); }
    }
}
