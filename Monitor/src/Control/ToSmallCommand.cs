/*
 * Declares no members; all of its behavior comes from CommandBase.
 */
using CIRUI;
using Monitor.UI;
using CIRComm;
using ZalteVex;
using System.Windows.Controls;
using WPF.MDI;

namespace Monitor.Control
{
    class ToSmallCommand:CommandBase
    {

    }
}
