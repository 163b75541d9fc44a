/*
 * Lets a user's message subscriptions be viewed and edited. The constructor lists users, fetches
 * every message through adapter 8063, then selects the first user, which fetches that user's
 * subscriptions through 8064 and selects the matching messages. Saving refills the per-user
 * container from the current selection and sends it through 8065. Each request goes through static
 * CommInfo send and receive slots, so a send slot is cleared before it is filled and the reply is
 * read right after Run.
 */
using CIRComm;
using ZalteVex;
using FensaNia;
using CIRResources;
using CIRUI;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Manager
{
    /// <summary>
    /// Message.xaml 的交互逻辑
    /// </summary>
    public partial class Message : Page
    {
        /// <summary>
        /// Every message from the 8063 reply; each lboxMessage item carries one in its Tag.
        /// </summary>
        private CDataMessageContainer mMessageContainer;
        private CDataContainer_User mUserContainer;
        /// <summary>
        /// Subscriptions of the selected user from the last successful 8064 reply; it stays null
        /// until then and is the same object later refilled and sent on save.
        /// </summary>
        private CDataMessageContainer mMessageContainer_byuser;

        public Message()
        {
            InitializeComponent();
            this.btnSave.MECommonICON = ECommonICON.BMSaveItem;

            mUserContainer = Global.ZalteVex.CDataContainer_User;
            LoadUsers();
            LoadAllMessages();
            this.lboxUser.SelectionChanged += new SelectionChangedEventHandler(lboxUser_SelectionChanged);
            // The handler is attached first, so this assignment fires it and loads the first
            // user's subscriptions at once.
            this.lboxUser.SelectedIndex = 0;
        }

        private void LoadUsers()
        {
            this.lboxUser.Items.Clear();
            foreach (CData_User item in mUserContainer.List)
            {
                CIRListBoxItem cirItem = new CIRListBoxItem();
                this.lboxUser.Items.Add(cirItem);
                cirItem.Content = item.UserName;
                cirItem.Tag = item;
            }
        }

        private void LoadAllMessages()
        {
            // If the reply is not success, the list is left untouched and mMessageContainer is not
            // set.
            CIRAdapters.MAdapter8063.Run();
            if (CommInfo.mRecvInfo8063.XYM == ERetCode.success)
            {
                this.mMessageContainer = CommInfo.mRecvInfo8063.MessageContainer;
                this.lboxMessage.Items.Clear();
                foreach (CDataMessageSubscribe item in this.mMessageContainer.List)
                {
                    CIRListBoxItem cirItem = new CIRListBoxItem();
                    cirItem.IsSelected = false;
                    this.lboxMessage.Items.Add(cirItem);
                    cirItem.Content = item.Msgid;
                    cirItem.Tag = item;
                }
            }
        }

        private void SetMessageByUser(string username)
        {
            // Clearing first stops fields from an earlier request being sent again.
            CommInfo.mSendInfo8064.clear();
            CommInfo.mSendInfo8064.username = username;
            CIRAdapters.MAdapter8064.Run();
            if (CommInfo.mRecvInfo8064.XYM == ERetCode.success)
            {
                // Selection is reset only on a successful reply, so a failed fetch leaves the
                // previous user's marks in place.
                this.lboxMessage.UnselectAll();
                mMessageContainer_byuser = CommInfo.mRecvInfo8064.MessageContainer;
                if (this.mMessageContainer_byuser.List.Count > 0)
                {
                    foreach (CDataMessageSubscribe msgs in mMessageContainer_byuser.List)
                    {
                        // Items are matched by Msgid rather than by object. The break stops after
                        // the first hit, so if two items share a Msgid only the first is selected.
                        foreach (object obj in this.lboxMessage.Items)
                        {
                            CIRListBoxItem item = obj as CIRListBoxItem;

                            if (item != null)
                            {
                                CDataMessageSubscribe msg = item.Tag as CDataMessageSubscribe;

                                if (msg != null && msgs.Msgid == msg.Msgid)
                                {
                                    item.IsSelected = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The username comes from the selected item's Content, which LoadUsers set to UserName.
        /// </summary>
        private bool SaveCurrentSet()
        {
            CIRListBoxItem item = this.lboxUser.SelectedItem as CIRListBoxItem;

            CommInfo.mSendInfo8065.clear();
            CommInfo.mSendInfo8065.username = item.Content.ToString();
            CommInfo.mSendInfo8065.MessageContainer = this.mMessageContainer_byuser;
            CIRAdapters.MAdapter8065.Run();

            if (CommInfo.mRecvInfo8065.XYM == ERetCode.success)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Relies on lboxUser holding CIRListBoxItem entries, as LoadUsers adds.
        /// </summary>
        private void lboxUser_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string username = (this.lboxUser.SelectedItem as CIRListBoxItem).Content.ToString();
            SetMessageByUser(username);
        }

        private void btnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            this.lboxMessage.SelectAll();
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            this.lboxMessage.UnselectAll();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (this.mMessageContainer_byuser == null)
            {
                CIRMessageBox.ShowError("保存失败！");
                return;
            }
            // The container is emptied and rebuilt from the selection. Example: with M1, M2 and M3
            // listed and M1 and M3 selected, it ends up holding M1 and M3, and SaveCurrentSet
            // sends that same object.
            this.mMessageContainer_byuser.Clear();
            foreach (object obj in this.lboxMessage.Items)
            {
                CIRListBoxItem item = obj as CIRListBoxItem;

                if (item != null && item.IsSelected)
                {
                    this.mMessageContainer_byuser.Add(item.Tag as CDataMessageSubscribe);
                }
            }

            if (SaveCurrentSet())
            {
                CIRMessageBox.Show("保存成功！");
            }
            else
            {
                CIRMessageBox.ShowError("保存失败！");
            }
        }
    }
}
