/*
 * Screen operations the count input presenter drives: state switches, messages and choices
 * answered by the user.
 */
using System.Collections.Generic;
using Inwentaryzator.Common.ViewDataContainers;

namespace Inwentaryzator.Presenter.ViewInterfaces
{
    /// <summary>
    /// The count input screen.
    /// </summary>
    public interface IInventoryInputView : IView
    {
        void StateViewOnInit();

        void SetPresenter(IPresenter presenter);

        void StateOnProductFinding();

        void StateOnAddNewProduct();

        /// <summary>
        /// The values are nullable; the presenter passes a null warehouseAmount when none was given
        /// and the product has no record.
        /// </summary>
        void StateOnProductFound(string productName, int unitId, double? unitPrice, double? unitPrice2, double? amountCounted, double? warehouseAmount);

        /// <summary>
        /// True sends the presenter to the add-product state; false sends it back to code input.
        /// </summary>
        bool ShowConfirmationMessageOnProductNotFound(string productCode);

        void StateOnInputProductCode();

        void StateOnEditProduct();

        InventoryVdc ShowChooseInventoryUnitPrice(ProductInventoryVDC productInventoryVdc);

        /// <summary>
        /// The presenter treats null as a cancelled choice.
        /// </summary>
        InventoryVdc ShowChooseInventoryUnitPrice(List<InventoryRecordVdc> inventoryRecordVdcList);

        void SetShowValue2(bool showValue2);

        /// <summary>
        /// Called when a name was typed without a code.
        /// </summary>
        void CreateProductByName(string name);

        void ShowMessageOnInconsistentNames(string code, string firstProductName, string name);

        void SetShowWarehouseAmount(bool showWarehouseAmount);

        void ShowInfoAboutFindingProductNameInCentralBase(string productCode);

        void StateOnProductFoundInCentralBase(string productName);
    }
}
