using System;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.HomePage
{
  /// <summary>
  /// This class is used to expose items in the breadcrumb. The root folder has no FolderId and no HasNext properties.
  /// </summary>
  public class FolderBreadcrumbItem : DependencyObject
  {
    /// <summary>
    /// This is true when a next breadcrumb item if found.
    /// </summary>
    public bool HasNext
    {
      // Bound in the XAML to the chevron's visibility: true shows a separator after the entry.
      get { return (bool)GetValue(HasNextProperty); }
      set { SetValue(HasNextProperty, value); }
    }

    /// <summary>
    /// The name of the folder that matches this breadcrumb item.
    /// </summary>
    public string FolderName
    {
      get { return (string) GetValue(FolderNameProperty); }
      set { SetValue(FolderNameProperty, value); }
    }

    /// <summary>
    /// The id of the folder that matches this breadcrumb item.
    /// </summary>
    public Guid FolderId
    {
      // Clicking the entry refreshes to this id; Guid.Empty means the root folder.
      get { return (Guid)GetValue(FolderIdProperty); }
      set { SetValue(FolderIdProperty, value); }
    }

    /// <summary>
    /// Public constructor.
    /// </summary>
    /// <param name="id">Id of the folder that matches this breadcrumb item.</param>
    /// <param name="name">Name that matches this breadcrumb item.</param>
    public FolderBreadcrumbItem(Guid id,string name)
    {
      FolderId = id;
      FolderName = name;
    }     


    /// <summary>
    /// Description of the FolderName property
    /// </summary>
    public static readonly DependencyProperty FolderNameProperty =
        DependencyProperty.Register("FolderName", typeof(string), typeof(FolderBreadcrumbItem), new PropertyMetadata(null));

    /// <summary>
    /// Description of the FolderId property
    /// </summary>
    public static readonly DependencyProperty FolderIdProperty =
        DependencyProperty.Register("FolderId", typeof(Guid), typeof(FolderBreadcrumbItem), new PropertyMetadata(default(Guid)));

    /// <summary>
    /// Description of the HasNext property
    /// </summary>
    public static readonly DependencyProperty HasNextProperty =
        DependencyProperty.Register("HasNext", typeof(bool), typeof(FolderBreadcrumbItem), new PropertyMetadata(false));
  }
}
