/*
 * Hosts a ResourceSearch view bound to a ResourceSearchViewModel as an MDI page. Assigning
 * SearchInfo or clicking the view's search button runs the view model's Search. SelectedItem
 * unwraps the selected resource's Tag by resource type.
 */
using FensaNia;
using Monitor.UI.MdiWindow.Base;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.ResourceSearch
{
  /// <summary>
  /// 资源搜索页面
  /// </summary>
  public class UserControlResourceSearch : MdiCommonWind
  {
    /// <summary>
    /// 搜索信息
    /// </summary>
    public string SearchInfo
    {
      set
      {
        // The text is stored before Search runs so that the search uses it; the property has no
        // getter.
        viewModel.SearchInfo = value;
        viewModel.Search();
      }
    }

    /// <summary>
    /// 选择项
    /// </summary>
    public override object SelectedItem
    {
      get
      {
        ZalteVex.CDataCtlResource obj = this.viewModel.SelectedItem as ZalteVex.CDataCtlResource;
        if (obj == null)
          return null;
        // Example: a Job resource returns its Tag as CData_Job; any other type, or a Tag of
        // another class, gives null.
        switch (obj.Type)
        {
          case CIRObjectType.App:
            return obj.Tag as ZalteVex.CData_App;
          case CIRObjectType.Tcc:
            return obj.Tag as ZalteVex.CData_Flow;
          case CIRObjectType.Job:
            return obj.Tag as ZalteVex.CData_Job;
        }
        return null;
      }
    }
    ResourceSearch mResourceSearch = new ResourceSearch();
    ResourceSearchViewModel viewModel = new ResourceSearchViewModel();
    public UserControlResourceSearch()
      : base("资源搜索")
    {
      this.Content = mResourceSearch;
      this.mResourceSearch.DataContext = viewModel;
      this.mResourceSearch.btnSearch.Click += new RoutedEventHandler(BtnSearch_Click);
    }
    void BtnSearch_Click(object sender, RoutedEventArgs e)
    {
      viewModel.Search();
    }
  }
}
