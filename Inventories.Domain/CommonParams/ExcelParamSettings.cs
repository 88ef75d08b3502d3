/*
 * Holds the Excel import choices: the worksheets and tables found in a workbook as EPPlus objects,
 * the chosen worksheet name, table name and address, and whether the data has a header row. Each
 * setter stores the value and raises PropertyChanged with the property's name.
 */
namespace Inventories.Domain.CommonParams
{
  using OfficeOpenXml;
  using OfficeOpenXml.Table;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;

  [Serializable]
  public class ExcelParamSettings : INotifyPropertyChanged
  {
    /// <summary>
    /// Both lists start empty rather than null, so callers can enumerate them before anything is
    /// loaded.
    /// </summary>
    private List<ExcelTable> tables = new List<ExcelTable>();
    private List<ExcelWorksheet> worksheets = new List<ExcelWorksheet>();
    /// <summary>
    /// Defaults to false, unlike the CSV settings, which default to true.
    /// </summary>
    private bool hasHeader;
    private string tableAddress;
    private string tableName;
    private string worksheetName;

    public List<ExcelWorksheet> Worksheets
    {
      get { return worksheets; }
      // Only replacing the whole list notifies; adding to or removing from the current List raises
      // nothing.
      set
      {
        worksheets = value;
        OnPropertyChanged("Worksheets");
      }
    }

    public List<ExcelTable> Tables
    {
      get { return tables; }
      set
      {
        tables = value;
        OnPropertyChanged("Tables");
      }
    }

    public string WorksheetName
    {
      get { return worksheetName; }
      set
      {
        worksheetName = value;
        OnPropertyChanged("WorksheetName");
      }
    }

    public string TableName
    {
      get { return tableName; }
      set
      {
        tableName = value;
        OnPropertyChanged("TableName");
      }
    }

    public string TableAddress
    {
      get { return tableAddress; }
      set
      {
        tableAddress = value;
        OnPropertyChanged("TableAddress");
      }
    }

    public bool HasHeader
    {
      get { return hasHeader; }
      set
      {
        hasHeader = value;
        OnPropertyChanged("HasHeader");
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
