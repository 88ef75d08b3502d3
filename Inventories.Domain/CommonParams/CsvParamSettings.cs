/*
 * Holds the CSV import options (header row, quoting, code page, separator and lines to skip) and
 * raises PropertyChanged from each settable property so a bound view or an owning model can react.
 * Separator and code page are stored only as ids; Delimeter and CodePageName turn those ids into
 * text by looking them up in the shared SeparatorsDef and CodePageDef lists.
 */
namespace Inventories.Domain.CommonParams
{
  using Inventories.Domain.Import.ModelsDTO;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;

  [Serializable]
  public class CsvParamSettings : INotifyPropertyChanged
  {
    private bool _hasHeader = true;
    private bool _quoteMarks = true;
    /// <summary>
    /// Both ids start at 0, so Delimeter and CodePageName only work before a setter runs if an
    /// entry with id 0 exists.
    /// </summary>
    private int _codePageId;
    private int _separatorId;
    private int _skipLines;

    public virtual List<DtoConstDefs> Separators
    {
      get { return SeparatorsDef.Separators; }
    }

    public virtual List<DtoConstDefs> CodePages
    {
      get { return CodePageDef.CodePages; }
    }

    public int SeparatorId
    {
      get
      {
        return _separatorId;
      }
      set
      {
        _separatorId = value;
        OnPropertyChanged("SeparatorId");
      }
    }

    public string Delimeter
    {
      get
      {
        // Takes the first entry whose Id equals SeparatorId; if no entry has that id, First throws
        // InvalidOperationException.
        return Separators.Where(x => x.Id == SeparatorId).Select(p => p.Value).First();
      }
    }

    public int CodePageId
    {
      get
      {
        return _codePageId;
      }
      set
      {
        _codePageId = value;
        OnPropertyChanged("CodePageId");
      }
    }

    public string CodePageName
    {
      get
      {
        return CodePages.Where(x => x.Id == CodePageId).Select(p => p.Value).First();
      }
    }

    public int SkipLines
    {
      get
      {
        return _skipLines;
      }
      set
      {
        _skipLines = value;
        OnPropertyChanged("SkipLines");
      }
    }

    public bool QuoteMarks
    {
      get
      {
        return _quoteMarks;
      }
      set
      {
        _quoteMarks = value;
        OnPropertyChanged("QuoteMarks");
      }
    }

    public bool HasHeader
    {
      get { return _hasHeader; }
      set
      {
        _hasHeader = value;
        OnPropertyChanged("HasHeader");
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(string propertyName)
    {
      // With no subscriber the event is null and nothing is raised.
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
