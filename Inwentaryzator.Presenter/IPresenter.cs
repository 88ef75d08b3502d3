/*
 * Marker type the views take in SetPresenter; it declares no members.
 */
namespace Inwentaryzator.Presenter
{
    public interface IPresenter
    {
    }
}
