/*
 * Declares view states for a cancelled edit or product addition, plus messages for unparsable
 * number input and the demo limit.
 */
namespace Inwentaryzator.Presenter.ViewInterfaces
{
    public interface IView
    {
        void StateOnCancelEdit();

        void StateOnCancelAddNewProduct();

        void ShowInfoAboutWrongInputNumber(string unitPrice, string amountCounted);

        void StateViewOnDemoVersion();

        void ShowInfoAboutReachedLimitDemoVersion();
    }
}
