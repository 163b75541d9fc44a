/*
 * Shows a MessageDetails view. Whenever DataContext changes, it gives that view a new
 * MessageDetailsViewModel built from the DataContext cast to CDataMessageInfo.
 */
using ZalteVex;
using System.Windows;
using System.Windows.Controls;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.Message.info
{
	public class MessageBase : UserControl
	{
		private MessageDetails details = new MessageDetails();

		public MessageBase()
		{
			Content = details;
			DataContextChanged += MessageFormBase_DataContextChanged;
		}

		private void MessageFormBase_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			details.DataContext = new MessageDetailsViewModel((CDataMessageInfo)DataContext);
		}
	}
}
