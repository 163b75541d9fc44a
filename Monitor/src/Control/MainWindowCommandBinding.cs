/*
 * Supplies routed UI commands for the main window, each wrapped in a CommandBinding that is added
 * to Global.MainForm.CommandBindings before it is returned. Every property getter builds a new
 * RoutedUICommand whose owner type is the runtime type of Global.MainForm. Apart from Common, each
 * one goes through CreateKeyCommand, so the command carries exactly one key gesture. Nothing is
 * cached: each read of a property adds another binding to the window's collection and returns a
 * command distinct from any earlier read. Global.MainForm must be set before any property is read,
 * since every getter dereferences it.
 */
using System.Windows.Input;

namespace Monitor.Control
{
    /// <summary>
    /// MainWindow的命令绑定类
    /// </summary>
    public static class MainWindowCommandBinding
    {
        /// <summary>
        /// Common类别的命令绑定
        /// </summary>
        public static CommandBinding Common
        {
            // Common carries no input gesture, so no key press triggers it; its name and text are
            // both "Common".
            get
            {
                var cmdBinding = new CommandBinding(new RoutedUICommand("Common", "Common", Global.MainForm.GetType()));
                // The binding is registered here directly rather than through CreateKeyCommand,
                // since that helper always attaches a gesture.
                Global.MainForm.CommandBindings.Add(cmdBinding);
                return cmdBinding;
            }
        }

        /// <summary>
        /// Escape and the function keys below are built without modifiers, which WPF's KeyGesture
        /// accepts for such keys. A bare letter such as Key.C with no modifier would make the
        /// KeyGesture constructor throw NotSupportedException, and every letter gesture in this
        /// class is paired with Alt or Control.
        /// </summary>
        public static CommandBinding ESC
        {
            get { return CreateKeyCommand(new KeyGesture(Key.Escape), "Esc"); }
        }

        /// <summary>
        /// Modifier flags combine, so Control | Alt means the gesture matches only when both keys
        /// are held together with Enter.
        /// </summary>
        public static CommandBinding CTRL_ALT_ENTER
        {
            get { return CreateKeyCommand(new KeyGesture(Key.Enter, ModifierKeys.Control | ModifierKeys.Alt), "Ctrl+Alt+Enter"); }
        }

        public static CommandBinding ALT_C
        {
            get { return CreateKeyCommand(new KeyGesture(Key.C, ModifierKeys.Alt), "Alt+C"); }
        }

        public static CommandBinding ALT_H
        {
            get { return CreateKeyCommand(new KeyGesture(Key.H, ModifierKeys.Alt), "Alt+H"); }
        }

        public static CommandBinding ALT_J
        {
            get { return CreateKeyCommand(new KeyGesture(Key.J, ModifierKeys.Alt), "Alt+J"); }
        }

        public static CommandBinding ALT_M
        {
            get { return CreateKeyCommand(new KeyGesture(Key.M, ModifierKeys.Alt), "Alt+M"); }
        }

        public static CommandBinding ALT_Q
        {
            get { return CreateKeyCommand(new KeyGesture(Key.Q, ModifierKeys.Alt), "Alt+Q"); }
        }

        public static CommandBinding ALT_A
        {
            get { return CreateKeyCommand(new KeyGesture(Key.A, ModifierKeys.Alt), "Alt+A"); }
        }

        public static CommandBinding ALT_V
        {
            get { return CreateKeyCommand(new KeyGesture(Key.V, ModifierKeys.Alt), "Alt+V"); }
        }

        public static CommandBinding ALT_W
        {
            get { return CreateKeyCommand(new KeyGesture(Key.W, ModifierKeys.Alt), "Alt+W"); }
        }

        public static CommandBinding ALT_F4
        {
            get { return CreateKeyCommand(new KeyGesture(Key.F4, ModifierKeys.Alt), "Alt+F4"); }
        }

        public static CommandBinding CTRL_N
        {
            get { return CreateKeyCommand(new KeyGesture(Key.N, ModifierKeys.Control), "Ctrl+N"); }
        }

        public static CommandBinding CTRL_E
        {
            get { return CreateKeyCommand(new KeyGesture(Key.E, ModifierKeys.Control), "Ctrl+E"); }
        }

        public static CommandBinding CTRL_F
        {
            get { return CreateKeyCommand(new KeyGesture(Key.F, ModifierKeys.Control), "Ctrl+F"); }
        }

        public static CommandBinding CTRL_P
        {
            get { return CreateKeyCommand(new KeyGesture(Key.P, ModifierKeys.Control), "Ctrl+P"); }
        }

        public static CommandBinding CTRL_D
        {
            get { return CreateKeyCommand(new KeyGesture(Key.D, ModifierKeys.Control), "Ctrl+D"); }
        }

        public static CommandBinding CTRL_L
        {
            get { return CreateKeyCommand(new KeyGesture(Key.L, ModifierKeys.Control), "Ctrl+L"); }
        }

        public static CommandBinding CTRL_O
        {
            get { return CreateKeyCommand(new KeyGesture(Key.O, ModifierKeys.Control), "Ctrl+O"); }
        }

        public static CommandBinding CTRL_Q
        {
            get { return CreateKeyCommand(new KeyGesture(Key.Q, ModifierKeys.Control), "Ctrl+Q"); }
        }

        public static CommandBinding CTRL_B
        {
            get { return CreateKeyCommand(new KeyGesture(Key.B, ModifierKeys.Control), "Ctrl+B"); }
        }

        public static CommandBinding CTRL_R
        {
            get { return CreateKeyCommand(new KeyGesture(Key.R, ModifierKeys.Control), "Ctrl+R"); }
        }

        public static CommandBinding CTRL_M
        {
            get { return CreateKeyCommand(new KeyGesture(Key.M, ModifierKeys.Control), "Ctrl+M"); }
        }

        public static CommandBinding CTRL_U
        {
            get { return CreateKeyCommand(new KeyGesture(Key.U, ModifierKeys.Control), "Ctrl+U"); }
        }

        public static CommandBinding CTRL_H
        {
            get { return CreateKeyCommand(new KeyGesture(Key.H, ModifierKeys.Control), "Ctrl+H"); }
        }

        public static CommandBinding CTRL_T
        {
            get { return CreateKeyCommand(new KeyGesture(Key.T, ModifierKeys.Control), "Ctrl+T"); }
        }

        public static CommandBinding CTRL_J
        {
            get { return CreateKeyCommand(new KeyGesture(Key.J, ModifierKeys.Control), "Ctrl+J"); }
        }

        public static CommandBinding CTRL_G
        {
            get { return CreateKeyCommand(new KeyGesture(Key.G, ModifierKeys.Control), "Ctrl+G"); }
        }

        public static CommandBinding CTRL_W
        {
            get { return CreateKeyCommand(new KeyGesture(Key.W, ModifierKeys.Control), "Ctrl+W"); }
        }

        /// <summary>
        /// Function keys are valid gestures on their own, so F1 through F12 here need no modifier.
        /// </summary>
        public static CommandBinding F1
        {
            get { return CreateKeyCommand(new KeyGesture(Key.F1), "F1"); }
        }

        public static CommandBinding F6
        {
            get { return CreateKeyCommand(new KeyGesture(Key.F6), "F6"); }
        }

        public static CommandBinding F7
        {
            get { return CreateKeyCommand(new KeyGesture(Key.F7), "F7"); }
        }

        public static CommandBinding F8
        {
            get { return CreateKeyCommand(new KeyGesture(Key.F8), "F8"); }
        }

        public static CommandBinding F9
        {
            get { return CreateKeyCommand(new KeyGesture(Key.F9), "F9"); }
        }

        public static CommandBinding F12
        {
            get { return CreateKeyCommand(new KeyGesture(Key.F12), "F12"); }
        }

        /// <summary>
        /// 绑定组合按键
        /// </summary>
        /// <param name="keys"></param>
        /// <param name="displayString"></param>
        /// <returns></returns>
        private static CommandBinding CreateKeyCommand(KeyGesture keys, string displayString)
        {
            // The display string serves as both the command's Text and its Name, for example
            // "Ctrl+N" for both. The gesture goes into a one-item InputGestureCollection, and the
            // owner type is the main window's runtime class.
            var cmdBinding = new CommandBinding(new RoutedUICommand(displayString, displayString, Global.MainForm.GetType(),
                                                        new InputGestureCollection { keys }));
            //添加绑定
            Global.MainForm.CommandBindings.Add(cmdBinding);
            // The returned binding is the same object just added to the window. Handlers the
            // caller attaches to its Executed or CanExecute events therefore take effect without
            // registering it again; adding it again would create a second entry.
            return cmdBinding;
        }
    }
}
