/*
 * Declares what the count list screen offers its presenter: a SetPresenter hook, clearing and an
 * initial state, a demo-version state, messages, a delete confirmation whose bool result the
 * caller acts on, and batch changes that remove records by id or all at once, add or update
 * records, refresh products and show a filter's results.
 */
using System.Collections.Generic;
using Inwentaryzator.Common.ViewDataContainers;

namespace Inwentaryzator.Presenter.ViewInterfaces
{
    /// <summary>
    /// The count list screen.
    /// </summary>
    public interface IInventoryRecordsView
    {
        void ClearAllData();

        void StateViewOnInit();

        void SetPresenter(IPresenter presenter);

        void ShowMessageAboutNotFoundInventoryRecord();

        bool ShowConfirmationMessageAboutDeleteInventoryRecord();

        void ShowMessageAboutExistingProductCode();

        void DeletingInventoryRecords(IEnumerable<int> idsList);

        void DeletingAllInventoryRecords();

        void AddingNewInventoryRecords(IEnumerable<InventoryRecordVdc> inventoryRecordVdcList);

        void UpdatingInventoryRecords(IEnumerable<InventoryRecordVdc> inventoryRecordVdcList);

        void UpdatingProducts(IEnumerable<ProductVDC> updatedProductsVdcList);

        void StateViewOnDemoVersion();

        void StateViewOnSuccessFilterInventoryRecords(IEnumerable<InventoryRecordVdc> inventoryRecordVdcList);
    }
}
