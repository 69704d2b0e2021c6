/*
 * Edits an outgoing email through an EmailSendViewModel built from the given EmailModel. Each
 * recipient text box carries its list index in Tag. Its TextChanged handler writes the trimmed
 * text back into the matching slot of the To, CC or BCC list by removing the entry at that index
 * and inserting the new text there.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using MaterialDesignThemes.Wpf;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows
{
    /// <summary>
    /// Interaction logic for MailWindow.xaml
    /// </summary>
    public partial class MailWindow : DynaWindow
    {
        /// <summary>
        /// This parameterless form leaves Snackbar and DataContext unset.
        /// </summary>
        public MailWindow() : base(null, false)
        {
            InitializeComponent();
        }

        public MailWindow(EmailModel emailModel) : base()
        {
            InitializeComponent();
            this.Snackbar = MainSnackbar;
            this.DataContext = new EmailSendViewModel(emailModel);

            if (DataContext != null)
                (DataContext as ViewModels.Base.BaseViewModel).Window = this;
        }

        private void RecipientTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox senderTextBox = sender as TextBox;

            // Text equal to WPF's disconnected-item placeholder appears while an item's container
            // is being detached, and skipping it keeps that placeholder out of the list.
            if (senderTextBox.Text != "{DisconnectedItem}")
            {
                int itemToReplaceIndex = 0;
                int.TryParse(senderTextBox.Tag.ToString(), out itemToReplaceIndex);
                (DataContext as EmailSendViewModel).Model.Entity.Recipients.RemoveAt(itemToReplaceIndex);
                (DataContext as EmailSendViewModel).Model.Entity.Recipients.Insert(itemToReplaceIndex, senderTextBox.Text.Trim());
            }
        }

        private void CCTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox senderTextBox = sender as TextBox;

            if (senderTextBox.Text != "{DisconnectedItem}")
            {
                int itemToReplaceIndex = 0;
                // This is the same index-and-replace step as for the To list, applied to the CC
                // list.
                int.TryParse(senderTextBox.Tag.ToString(), out itemToReplaceIndex);
                (DataContext as EmailSendViewModel).Model.Entity.CcRecipients.RemoveAt(itemToReplaceIndex);
                (DataContext as EmailSendViewModel).Model.Entity.CcRecipients.Insert(itemToReplaceIndex, senderTextBox.Text.Trim());
            }
        }

        private void BccTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox senderTextBox = sender as TextBox;

            if (senderTextBox.Text != "{DisconnectedItem}")
            {
                int itemToReplaceIndex = 0;
                int.TryParse(senderTextBox.Tag.ToString(), out itemToReplaceIndex);
                (DataContext as EmailSendViewModel).Model.Entity.BccRecipients.RemoveAt(itemToReplaceIndex);
                (DataContext as EmailSendViewModel).Model.Entity.BccRecipients.Insert(itemToReplaceIndex, senderTextBox.Text.Trim());
            }
        }
    }
}
