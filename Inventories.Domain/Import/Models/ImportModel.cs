/*
 * Gathers all import state in one bindable object: the CSV settings, the Excel settings, the
 * column map, the chosen file name, the detected file type and the result counters. When a child
 * object raises PropertyChanged, ImportModel raises the same property name as its own event, so
 * one subscriber sees changes in every part. Because CSV and Excel settings both have HasHeader, a
 * "HasHeader" event does not tell which one changed. Assigning FileName sets SelectedFileType from
 * the file's extension.
 */
namespace Inventories.Domain.Import.Models
{
  using Inventories.Domain.CommonParams;
  using System;
  using System.ComponentModel;
  using System.IO;

  [Serializable]
  public class ImportModel : INotifyPropertyChanged
  {
    private ImportColumnsMap _importColumnsMap;

    private CsvParamSettings _importCsvModel;

    private ExcelParamSettings _importExcelModel;

    private string _fileName;

    /// <summary>
    /// Result counters; this class never changes them itself, it only stores what callers set and
    /// raises the event.
    /// </summary>
    private int newProduct;
    private int badData;
    private int importedRowsNew;
    private int importedRowsUpdate;
    private int importedRowsCount;

    private ImportFileType selectedFileType;

    /// <summary>
    /// Creates all three child objects, so they are not null after construction.
    /// </summary>
    public ImportModel()
    {
      _importCsvModel = new CsvParamSettings();
      _importExcelModel = new ExcelParamSettings();
      _importColumnsMap = new ImportColumnsMap();

      // The CsvModel, ExcelModel and ColumnsMap setters move these handlers to the new object.
      _importCsvModel.PropertyChanged += CsvModelPropertyChanged;
      _importExcelModel.PropertyChanged += ExcelModelPropertyChanged;
      _importColumnsMap.PropertyChanged += ColumnsMap_PropertyChanged;
    }

    public string FileName
    {
      get { return _fileName; }
      set
      {
        _fileName = value;
        // A null or empty name leaves SelectedFileType as it was.
        if (!string.IsNullOrEmpty(_fileName))
        {
          // GetExtension keeps the dot and the casing, e.g. "stock.XLSX" gives ".XLSX", which
          // matches XLS under the case-insensitive comparison; any other extension, such as
          // ".txt", keeps the previous type.
          string ext = Path.GetExtension(_fileName);
          if (ext.Equals(".csv", StringComparison.OrdinalIgnoreCase))
          {
            SelectedFileType = ImportFileType.CSV;
          }
          else if (ext.Equals(".xls", StringComparison.OrdinalIgnoreCase) || ext.Equals(".xlsx", StringComparison.OrdinalIgnoreCase))
          {
            SelectedFileType = ImportFileType.XLS;
          }
        }
        // Raised after SelectedFileType, so listeners see the new file type before the FileName
        // event.
        OnPropertyChanged("FileName");
      }
    }

    public CsvParamSettings CsvModel
    {
      get
      {
        return _importCsvModel;
      }
      set
      {
        // Unsubscribing first stops the replaced object from forwarding later changes; assigning
        // null throws NullReferenceException on the subscribe line.
        _importCsvModel.PropertyChanged -= CsvModelPropertyChanged;
        _importCsvModel = value;
        _importCsvModel.PropertyChanged += CsvModelPropertyChanged;
        OnPropertyChanged("CsvModel");
      }
    }

    public ExcelParamSettings ExcelModel
    {
      get
      {
        return _importExcelModel;
      }
      set
      {
        _importExcelModel.PropertyChanged -= ExcelModelPropertyChanged;
        _importExcelModel = value;
        _importExcelModel.PropertyChanged += ExcelModelPropertyChanged;
        OnPropertyChanged("ExcelModel");
      }
    }

    public ImportColumnsMap ColumnsMap
    {
      get
      {
        return _importColumnsMap;
      }
      set
      {
        _importColumnsMap.PropertyChanged -= ColumnsMap_PropertyChanged;
        _importColumnsMap = value;
        _importColumnsMap.PropertyChanged += ColumnsMap_PropertyChanged;
        OnPropertyChanged("ColumnsMap");
      }
    }

    public int NewProduct
    {
      get { return newProduct; }
      set
      {
        newProduct = value;
        OnPropertyChanged("NewProduct");
      }
    }

    public int BadData
    {
      get { return badData; }
      set
      {
        badData = value;
        OnPropertyChanged("BadData");
      }
    }

    public int ImportedRowsNew
    {
      get { return importedRowsNew; }
      set
      {
        importedRowsNew = value;
        OnPropertyChanged("ImportedRowsNew");
      }
    }

    public int ImportedRowsUpdate
    {
      get { return importedRowsUpdate; }
      set
      {
        importedRowsUpdate = value;
        OnPropertyChanged("ImportedRowsUpdate");
      }
    }

    public int ImportedRowsCount
    {
      get { return importedRowsCount; }
      set
      {
        importedRowsCount = value;
        OnPropertyChanged("ImportedRowsCount");
      }
    }

    /// <summary>
    /// Only the FileName setter changes this; until a recognised file name is set it holds the
    /// enum's default value.
    /// </summary>
    public ImportFileType SelectedFileType
    {
      get { return selectedFileType; }
      private set
      {
        selectedFileType = value;
        OnPropertyChanged("SelectedFileType");
      }
    }

    private void ColumnsMap_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Passes the child's property name on unchanged with ImportModel as sender, e.g. setting
      // CsvModel.SkipLines raises "SkipLines" here.
      OnPropertyChanged(e.PropertyName);
    }

    private void CsvModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      OnPropertyChanged(e.PropertyName);
    }

    private void ExcelModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      OnPropertyChanged(e.PropertyName);
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
