/*
 * Records which source column feeds each product field. Each DtoColumns entry carries an Id and a
 * MappedToColumn key, and each index property finds the entry whose key matches its fixed key,
 * such as "cbCode" or "cbPrice", and returns that entry's Id, or -1 when no entry matches. The
 * indexes are computed on every read, so they follow the current Columns list and raise no change
 * events of their own.
 */
namespace Inventories.Domain.Import.Models
{
  using Inventories.Domain.Import.ModelsDTO;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;

  [Serializable]
  public class ImportColumnsMap : INotifyPropertyChanged
  {
    private List<DtoColumns> columns = new List<DtoColumns>();

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Names the six index properties as strings; it must match the property names exactly, so
    /// update it when one is renamed or added.
    /// </summary>
    public List<string> IndexesPropertyList { get; } = new List<string> { "ProductCodeIndex", "ProductNameIndex", "ProductAmountIndex", "ProductWhAmountIndex", "ProductUnitIndex", "ProductPriceIndex" };
    public int ProductCodeIndex
    {
      get
      {
        // Example: with Columns [{Id 0, "cbName"}, {Id 3, "cbCode"}], this returns 3; with no
        // "cbCode" entry, DefaultIfEmpty(-1) yields -1; if two entries share the key, the first in
        // list order wins. An entry with a null MappedToColumn throws NullReferenceException.
        return Columns.Where(x => x.MappedToColumn.Equals("cbCode")).Select(x => x.Id).DefaultIfEmpty(-1).FirstOrDefault();
      }
    }

    public int ProductNameIndex
    {
      get
      {
        return Columns.Where(x => x.MappedToColumn.Equals("cbName")).Select(x => x.Id).DefaultIfEmpty(-1).FirstOrDefault();
      }
    }

    public int ProductAmountIndex
    {
      get
      {
        return Columns.Where(x => x.MappedToColumn.Equals("cbAmount")).Select(x => x.Id).DefaultIfEmpty(-1).FirstOrDefault();
      }
    }

    public int ProductWhAmountIndex
    {
      get
      {
        return Columns.Where(x => x.MappedToColumn.Equals("cbWhAmount")).Select(x => x.Id).DefaultIfEmpty(-1).FirstOrDefault();
      }
    }

    public int ProductUnitIndex
    {
      get
      {
        return Columns.Where(x => x.MappedToColumn.Equals("cbUnit")).Select(x => x.Id).DefaultIfEmpty(-1).FirstOrDefault();
      }
    }

    public int ProductPriceIndex
    {
      get
      {
        return Columns.Where(x => x.MappedToColumn.Equals("cbPrice")).Select(x => x.Id).DefaultIfEmpty(-1).FirstOrDefault();
      }
    }



    /// <summary>
    /// Only assigning a new list raises "Columns"; changing the entries of the current list raises
    /// nothing.
    /// </summary>
    public List<DtoColumns> Columns
    {
      get { return columns; }
      set
      {
        columns = value;
        OnPropertyChanged("Columns");
      }
    }

    protected virtual void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
