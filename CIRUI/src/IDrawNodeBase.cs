/*
 * Describes a drawn flowchart node: its job, selection state, position and description display.
 */
using System;
using System.Windows;

namespace CIRUI
{
    public interface IDrawNodeBase : IDisposable
    {
        ZalteVex.CData_Job Job { get; }
        bool IsSelect { get; set; }
        Point JobPos { get; set; }
        double MTop { get; }
        double MLeft { get; }
        bool IsShowDescription { get; set; }
    }
}
