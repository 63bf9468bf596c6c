/*
 * Drives the last step of a CWR export. Init lists every given work as a new registration, leaves
 * the update list empty and lists the publishers named in the works' contracts. Buttons move works
 * between the two lists, and GetSelectedPublishers reports the publishers the user selected. Back
 * and CreateCWR only raise events; the work after them is done by their handlers.
 */
using CwrParserPlugin.Models;
using DevFsFunctions.Logging;
using MBOClassRepresentation.Classes;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CwrParserPlugin.Views.Export {
    /// <summary>
    /// Interaction logic for CwrExportStartExport.xaml
    /// </summary>
    public partial class CwrExportStartExport : UserControl {

        public event EventHandler Back;
        public event EventHandler CreateCWR;

        public CwrExportStartExport() {
            InitializeComponent();
        }

        /// <summary>
        /// Gathers controlled publishers from every rights share of every work into a set, so a
        /// publisher representing authors of several works appears once, as far as Publisher
        /// equality goes.
        /// </summary>
        public void Init(HashSet<Work> works, Log log) {
            HashSet<Publisher> controlledPublishers = new HashSet<Publisher>();

            var newWorkRegistrations = new ObservableCollection<Work>();

            foreach (Work work in works) {
                newWorkRegistrations.Add(work);

                foreach (AuthorWorkRightShare authorWorkRightShare in work.AuthorWorkRightShares) {
                    foreach (PublishingContractItem publishingContractItem in authorWorkRightShare.PublishersRepresentAuthor) {
                        controlledPublishers.Add(publishingContractItem.Publisher);
                    }
                }
            }

            var worksInformationUpdate = new ObservableCollection<Work>();

            //Convert list of Publisher to list of PublisherDisplayItem
            HashSet<PublisherDisplayItem> controlledPublisherDisplayItems = new HashSet<PublisherDisplayItem>();

            foreach (Publisher controlledPublisher in controlledPublishers) {
                // Each display item starts unselected, so GetSelectedPublishers returns an empty
                // set until the user selects some.
                controlledPublisherDisplayItems.Add(new PublisherDisplayItem(controlledPublisher, false));
            }

            // Both work lists are ObservableCollections, which MoveItems relies on when it casts
            // ItemsSource back.
            ListView_NewWorkRegistration.ItemsSource = newWorkRegistrations;
            ListView_WorkInformationUpdate.ItemsSource = worksInformationUpdate;
            ListView_ControlledPublishers.ItemsSource = controlledPublisherDisplayItems;

            // Overwrites the contact and sender boxes with fixed starting texts on every Init.
            TextBox_ContactId.Text = "CONTACT_ID";
            TextBox_ContactName.Text = "MY_CONTACT_NAME";
            TextBox_SenderId.Text = "SENDER_ID";
            TextBox_SenderName.Text = "SENDER_NAME";
        }

        private void Button_SelectFolder_Click(object sender, RoutedEventArgs e) {
            var folderDialog = new OpenFolderDialog();

            // Any dialog result other than true leaves the folder box unchanged.
            if (folderDialog.ShowDialog() == true) {
                TextBox_FolderName.Text = folderDialog.FolderName;
            }
        }

        private void Button_OneNew2Update_Click(object sender, RoutedEventArgs e) {
            HashSet<Work> items2Move = new HashSet<Work>();

            // Selected works are copied into a set first, so MoveItems does not enumerate
            // SelectedItems while removals change it.
            foreach (Work item in ListView_NewWorkRegistration.SelectedItems) {
                items2Move.Add(item);
            }

            MoveItems(items2Move, ListView_NewWorkRegistration, ListView_WorkInformationUpdate);
        }

        private void Button_AllNew2Update_Click(object sender, RoutedEventArgs e) {
            // Copied first, as MoveItems removes each item from the list it enumerates.
            MoveItems(ListView_NewWorkRegistration.Items.Cast<Work>().ToList(), ListView_NewWorkRegistration, ListView_WorkInformationUpdate);
        }

        private void Button_AllUpdate2New_Click(object sender, RoutedEventArgs e) {
            MoveItems(ListView_WorkInformationUpdate.Items.Cast<Work>().ToList(), ListView_WorkInformationUpdate, ListView_NewWorkRegistration);
        }

        private void Button_OneUpdate2New_Click(object sender, RoutedEventArgs e) {
            MoveItems(ListView_WorkInformationUpdate.SelectedItems.Cast<Work>().ToList(), ListView_WorkInformationUpdate, ListView_NewWorkRegistration);
        }

        /// <summary>
        /// Removes each work from the source collection and appends it to the target in enumeration
        /// order. For example, with the source [A, B, C] and A and C chosen, the source becomes [B]
        /// and A, then C, go to the end of the target. Requires Init to have set both ItemsSource
        /// values.
        /// </summary>
        private void MoveItems(IEnumerable<Work> items2Move, ListView from, ListView to) {
            var fromList = from.ItemsSource as ObservableCollection<Work>;
            var toList = to.ItemsSource as ObservableCollection<Work>;

            foreach (var item in items2Move) {
                fromList.Remove(item);
                toList.Add(item);
            }
        }

        public HashSet<Publisher> GetSelectedPublishers() {
            HashSet<Publisher> selectedPublishers = new HashSet<Publisher>();

            // The list's source is the HashSet built in Init, so this reads the IsSelected flags
            // set on those same display items.
            HashSet<PublisherDisplayItem> publisherDisplayItems = ListView_ControlledPublishers.ItemsSource as HashSet<PublisherDisplayItem>;

            foreach (PublisherDisplayItem displayItem in publisherDisplayItems) {
                if (displayItem.IsSelected) {
                    selectedPublishers.Add(displayItem.Original);
                }
            }

            return selectedPublishers;
        }

        private void Button_Back_Click(object sender, RoutedEventArgs e) {
            Back?.Invoke(this, new EventArgs());
        }

        private void Button_Create_Click(object sender, RoutedEventArgs e) {
            CreateCWR?.Invoke(this, new EventArgs());
        }
    }
}
