/*
 * Defines a WPF notification control for a newly downloaded file. Setting FullPath fills read-only
 * properties with the extension, the file name and the folder split into two parts, for display.
 * The open and settings commands are only held for whoever shows the notification. The constructor
 * applies a style looked up by key in the application's resources.
 */
using QuareFen.Configuration;
using QuareFen.Core.Contracts.Interfaces;
using MSAppNS.Utils;
using MSAppNS.Utils.Logger;
using System;
using System.Windows;
using System.Windows.Controls;
using  Quarefen.Notifications;
using System.IO;

namespace Quarefen.Notifications
{
    public class ReceivedFilesNotification : CustomNotification
    {
        #region DependencyProperties
        /// <summary>
        /// This is the only writable path property. Its change callback fills the four read-only
        /// properties, which stay empty until a path is set, because the empty default does not
        /// raise the callback.
        /// </summary>
        public static readonly DependencyProperty FullPathProperty = DependencyProperty.Register(
            "FullPath",
            typeof(string),
            typeof(ReceivedFilesNotification),
            new PropertyMetadata(string.Empty, OnFullPathChanged));
        public string FullPath
        {
            get { return (string)GetValue(FullPathProperty); }
            set { SetValue(FullPathProperty, value); }
        }


        /// <summary>
        /// In this read-only pattern, values are written through the key in the private setter, and
        /// the public DependencyProperty below serves reads and bindings.
        /// </summary>
        public static readonly DependencyPropertyKey FileNamePropertyKey = DependencyProperty.RegisterReadOnly(
            "FileName",
            typeof(string),
            typeof(ReceivedFilesNotification),
            new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty FileNameProperty = FileNamePropertyKey.DependencyProperty;
        public string FileName
        {
            get { return (string)GetValue(FileNameProperty); }
            private set { SetValue(FileNamePropertyKey, value); }
        }


        public static readonly DependencyPropertyKey DirectoryPathPropertyKey = DependencyProperty.RegisterReadOnly(
            "DirectoryPath",
            typeof(string),
            typeof(ReceivedFilesNotification),
            new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty DirectoryPathProperty = DirectoryPathPropertyKey.DependencyProperty;
        public string DirectoryPath
        {
            get { return (string)GetValue(DirectoryPathProperty); }
            private set { SetValue(DirectoryPathPropertyKey, value); }
        }


        public static readonly DependencyPropertyKey DownloadsPartOfDirectoryPathPropertyKey =
            DependencyProperty.RegisterReadOnly(
            "DownloadsPartOfDirectoryPath",
            typeof(string),
            typeof(ReceivedFilesNotification),
            new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty DownloadsPartOfDirectoryPathProperty = DownloadsPartOfDirectoryPathPropertyKey.DependencyProperty;
        public string DownloadsPartOfDirectoryPath
        {
            get { return (string)GetValue(DownloadsPartOfDirectoryPathProperty); }
            private set { SetValue(DownloadsPartOfDirectoryPathPropertyKey, value); }
        }


        public static readonly DependencyPropertyKey ExtensionPropertyKey = DependencyProperty.RegisterReadOnly(
            "Extension",
            typeof(string),
            typeof(ReceivedFilesNotification),
            new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ExtensionProperty = ExtensionPropertyKey.DependencyProperty;
        public string Extension
        {
            get { return (string)GetValue(ExtensionProperty); }
            private set { SetValue(ExtensionPropertyKey, value); }
        }


        /// <summary>
        /// The control only stores this command; nothing in this class invokes it.
        /// </summary>
        public static readonly DependencyProperty OpenCommandProperty = DependencyProperty.Register(
            "OpenCommand",
            typeof(System.Windows.Input.ICommand),
            typeof(ReceivedFilesNotification),
            new PropertyMetadata(null));
        public System.Windows.Input.ICommand OpenCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(OpenCommandProperty); }
            set { SetValue(OpenCommandProperty, value); }
        }


        public static readonly DependencyProperty OpenSettingsCommandProperty = DependencyProperty.Register(
            "OpenSettingsCommand", 
            typeof(System.Windows.Input.ICommand),
            typeof(ReceivedFilesNotification),
            new PropertyMetadata(null));

        public System.Windows.Input.ICommand OpenSettingsCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(OpenSettingsCommandProperty); }
            set { SetValue(OpenSettingsCommandProperty, value); }
        }


        // Changing the the FullPath updates all other properties dependent on FullPath
        private static void OnFullPathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ReceivedFilesNotification rfn)
            {
                rfn.Extension = Path.GetExtension(rfn.FullPath);
                rfn.FileName = Path.GetFileNameWithoutExtension(rfn.FullPath);

                // A bare file name or an empty path has no folder, and a folder with no backslash
                // is all the Downloads part.
                string directoryPath = Path.GetDirectoryName(rfn.FullPath) ?? string.Empty;
                int indexOfBackslashBeforeDownloads = Math.Max(directoryPath.LastIndexOf(@"\"), 0);
                rfn.DirectoryPath = directoryPath.Substring(0, indexOfBackslashBeforeDownloads);
                rfn.DownloadsPartOfDirectoryPath = directoryPath.Substring(indexOfBackslashBeforeDownloads);
            }
        }

        #endregion


        /// <summary>
        /// FindResource searches the application's resources by key. It throws when the key is
        /// missing, so the null check only covers a resource that is not a Style.
        /// </summary>
        public ReceivedFilesNotification()
        {
            var style = System.Windows.Application.Current.FindResource("ReceivedFilesNotificationStyle") as Style;
            if (style != null)
                Style = style;
        }
    }
}
