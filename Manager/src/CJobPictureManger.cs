/*
 * Loads every PNG file from one of two fixed folders under CIRGlobal.EnvPath into a list of name
 * and bitmap pairs. GetImageList picks the folder from the JobPicType and creates a CJobPicture
 * for each file. Each picture's name is the file name without ".png", and its bitmap comes from
 * GetImageSource. Every call, and Clear, empties and reuses the manager's single list instance, so
 * a list returned earlier changes under its holder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows;
using FensaNia;
namespace Manager
{
    /// <summary>
    /// CJobPic 类
    /// </summary>
    public class CJobPicture
    {
        private string mName;
        private BitmapImage mImage;   
 
       
        public   string   Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public   BitmapImage  BitImage
        {
            get { return mImage; }
            set { mImage = value; }
        }

        public CJobPicture()
        {

        }
    }
 /// <summary>
 /// 默认图片行
 /// </summary>
    public class CJobPictureManger
    {
        
        /// <summary>
        /// 读取图片成功
        /// </summary>
        /// <param name="file">图片名称</param>
        private BitmapImage GetImageSource(string file)
        {
                try
                {
                    // The Uri constructor throws for a relative path, and that lands in the catch
                    // below.
                    Uri uri = new Uri(file, UriKind.Absolute);
                    BitmapImage bimg = new BitmapImage();
                    // UriSource has to be set between BeginInit and EndInit.
                    bimg.BeginInit();
                    bimg.UriSource = uri;
                    bimg.EndInit();
                    return bimg;
                }
                catch (Exception ex){
                    // On any failure the exception text is shown and null is returned, so a
                    // CJobPicture can carry a null BitImage.
                    MessageBox.Show(ex.ToString());
                    return null;
                }

        }
        /// <summary>
        /// 获取Image文件列表
        /// </summary>

        List<CJobPicture> mJobPicList = new List<CJobPicture>();
        public List<CJobPicture> GetImageList(JobPicType picType)
        {
            mJobPicList.Clear();
            try
            {
                string fileFullPath = CIRGlobal.EnvPath;
                if (picType == JobPicType.RelationPic)
                    fileFullPath = fileFullPath + "\\Image\\Image\\JobNode\\Relation\\usersrc";
                else
                    fileFullPath = fileFullPath + "\\Image\\Image\\JobNode\\Tree\\usersrc";
                // Searches only the top folder; if the folder is missing, GetFiles throws and the
                // empty list is returned with no message.
                string[] filesName = Directory.GetFiles(fileFullPath, "*.png");
                if (filesName.Length > 0)
                {
                    for (int i = 0; i < filesName.Length; i++)
                    {

                        CJobPicture jobpic = new CJobPicture();
                        // For example, logo.png becomes logo; Replace is case-sensitive and
                        // removes every occurrence.
                        jobpic.Name = Path.GetFileName(filesName[i]).Replace(".png", "");
                        jobpic.BitImage = GetImageSource(filesName[i]);
                        mJobPicList.Add(jobpic);
                    }
                    return mJobPicList;
                }
                else
                    return mJobPicList;
            }
            catch
            {
                return mJobPicList;
            }
            
        }
        /// <summary>
        /// 清除数据
        /// </summary>
        public void Clear()
        {
            mJobPicList.Clear();
        }

       
    }
}
