/*
 * A pop-up controller that adds nothing to the UIPopUpController base behaviour.
 */
using SyroLio.UI;

namespace RBR.UI.MainMenu.Menu.Components
{
	public sealed class WaitingPopUpController : UIPopUpController
	{
	}
}
