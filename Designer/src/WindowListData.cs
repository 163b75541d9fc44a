/*
 * Pairs a display title with an AvalonDock DocumentContent as a simple data record.
 */
using AvalonDock;

namespace Designer
{
    class WindowListData
    {
        public string Title { get; set; }
        public DocumentContent Document { get; set; }
    }
}
