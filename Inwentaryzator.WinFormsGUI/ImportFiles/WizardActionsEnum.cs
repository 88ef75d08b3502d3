/*
 * Declares an enum with two values, Cancel and Finish.
 */
namespace Inwentaryzator.WinFormsGUI.ImportFiles
{
    enum WizardActionsEnum { Cancel, Finish}
}
