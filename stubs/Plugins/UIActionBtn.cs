// Replacement for the GUI kit's action button (UIActionBtn): a button that acts on click, as UIButton.
/// <summary>A button that performs its action when clicked; behaves as <see cref="UIButton"/>.</summary>
public class UIActionBtn : UIButton
{
}
