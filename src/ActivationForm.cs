namespace BradeFen
{
    // Activate dialog: takes a licence key just as the register dialog does.
    public class ActivationForm : BrowseLoadDialog
    {
        public ActivationForm()
        {
            Text = "Activate";
        }
    }
}
