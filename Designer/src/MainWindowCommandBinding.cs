/*
 * Creates WPF command bindings for the main window: one property per key gesture plus a Common
 * binding without a gesture. Each getter builds a new RoutedUICommand owned by the main window's
 * type, adds the binding to Global.MainForm.CommandBindings and returns it, so callers attach
 * Executed and CanExecute handlers to the returned object. Reading a property twice registers two
 * separate bindings with two distinct commands. Global.MainForm must already be set before any
 * property is read.
 */
using System.Windows.Input;

namespace Designer
{
    public static class MainWindowCommandBinding
    {
        /// <summary>
        /// No input gesture is attached, so this command fires only when something invokes it
        /// explicitly.
        /// </summary>
        public static CommandBinding Common
        {
            get
            {
                // The same string serves as the command's text and name.
                CommandBinding commandBinding = new CommandBinding(new RoutedUICommand("Common", "Common", Global.MainForm.GetType()));
                Global.MainForm.CommandBindings.Add(commandBinding);
                return commandBinding;
            }
        }
        public static CommandBinding ALT_F
        {
            get
            {
                // Alt with a letter key; the following properties repeat the pattern for C, E, V,
                // W and H.
                return CreateKeyCommand(new KeyGesture(Key.F, ModifierKeys.Alt), "Alt+F");
            }
        }
        public static CommandBinding ALT_C
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.C, ModifierKeys.Alt), "Alt+C");
            }
        }
        public static CommandBinding ALT_E
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.E, ModifierKeys.Alt), "Alt+E");
            }
        }
        public static CommandBinding ALT_V
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.V, ModifierKeys.Alt), "Alt+V");
            }
        }
        public static CommandBinding ALT_W
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.W, ModifierKeys.Alt), "Alt+W");
            }
        }
        public static CommandBinding ALT_H
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.H, ModifierKeys.Alt), "Alt+H");
            }
        }
        public static CommandBinding ALT_F4
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.F4, ModifierKeys.Alt), "Alt+F4");
            }
        }
        public static CommandBinding CTRL_N
        {
            get
            {
                // Control with a letter key; the following properties repeat the pattern for other
                // letters.
                return CreateKeyCommand(new KeyGesture(Key.N, ModifierKeys.Control), "Ctrl+N");
            }
        }
        public static CommandBinding CTRL_L
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.L, ModifierKeys.Control), "Ctrl+L");
            }
        }
        public static CommandBinding CTRL_T
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.T, ModifierKeys.Control), "Ctrl+T");
            }
        }
        public static CommandBinding CTRL_M
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.M, ModifierKeys.Control), "Ctrl+M");
            }
        }
        public static CommandBinding CTRL_J
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.J, ModifierKeys.Control), "Ctrl+J");
            }
        }
        public static CommandBinding CTRL_Z
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.Z, ModifierKeys.Control), "Ctrl+Z");
            }
        }
        public static CommandBinding CTRL_S
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.S, ModifierKeys.Control), "Ctrl+S");
            }
        }
        /// <summary>
        /// Modifier flags are combined with a bitwise OR, so this gesture needs Control and Shift
        /// held together with S; CTRL_S, with Control alone, is a separate gesture.
        /// </summary>
        public static CommandBinding CTRL_SHIFT_S
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.S, ModifierKeys.Control | ModifierKeys.Shift), "Ctrl+Shift+S");
            }
        }
        public static CommandBinding CTRL_F
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.F, ModifierKeys.Control), "Ctrl+F");
            }
        }
        public static CommandBinding CTRL_O
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.O, ModifierKeys.Control), "Ctrl+O");
            }
        }
        public static CommandBinding CTRL_R
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.R, ModifierKeys.Control), "Ctrl+R");
            }
        }
        public static CommandBinding CTRL_W
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.W, ModifierKeys.Control), "Ctrl+W");
            }
        }
        public static CommandBinding CTRL_K
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.K, ModifierKeys.Control), "Ctrl+K");
            }
        }
        public static CommandBinding CTRL_P
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.P, ModifierKeys.Control), "Ctrl+P");
            }
        }
        /// <summary>
        /// Function keys are accepted by KeyGesture without a modifier; a plain letter key without
        /// one would make the constructor throw.
        /// </summary>
        public static CommandBinding F12
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.F12), "F12");
            }
        }
        public static CommandBinding F11
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.F11), "F11");
            }
        }
        public static CommandBinding F10
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.F10), "F10");
            }
        }
        public static CommandBinding F9
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.F9), "F9");
            }
        }
        public static CommandBinding F8
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.F8), "F8");
            }
        }
        public static CommandBinding F6
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.F6), "F6");
            }
        }
        public static CommandBinding F3
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.F3), "F3");
            }
        }
        public static CommandBinding F1
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.F1), "F1");
            }
        }
        /// <summary>
        /// Delete is another key that WPF accepts in a KeyGesture without modifiers.
        /// </summary>
        public static CommandBinding Delete
        {
            get
            {
                return CreateKeyCommand(new KeyGesture(Key.Delete), "Delete");
            }
        }
        /// <summary>
        /// displayString becomes both the text and the name of the command; the gesture is wrapped
        /// in a one-item InputGestureCollection, so pressing those keys raises the command.
        /// </summary>
        private static CommandBinding CreateKeyCommand(KeyGesture keys, string displayString)
        {
            CommandBinding commandBinding = new CommandBinding(new RoutedUICommand(displayString, displayString, Global.MainForm.GetType(), new InputGestureCollection
            {
                keys
            }));
            // The gesture takes effect only once the binding is on the main window; each call adds
            // another binding, never replacing an earlier one.
            Global.MainForm.CommandBindings.Add(commandBinding);
            return commandBinding;
        }
    }
}
