/*
 * Plain holder that pairs a message text with an integer delay.
 */
using AvalonDock;
using System.Windows.Controls;
using System.Windows;

using CIRResources;
using CIRUI;
using FensaNia;
using ZalteVex;
using System.Windows.Media.Animation;

namespace Designer
{
    public class MyListMsg
    {
        public string msg;
        public int delay;
    }


}
