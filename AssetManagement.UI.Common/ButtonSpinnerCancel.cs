namespace AssetManagement.UI.Common
{
    /// <summary>
    /// A ButtonSpinner styled as the cancel action of a form.
    /// </summary>
    public class ButtonSpinnerCancel : ButtonSpinner
    {
        public ButtonSpinnerCancel()
        {
            CssClass = "btn-outline-secondary";
        }
    }
}
