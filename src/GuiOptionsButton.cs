/*
 * Dispatches a click to a game or application action, chosen by the button's type in the
 * inspector.
 */
using UnityEngine;

public class GuiOptionsButton : MonoBehaviour 
{
    public ButtonType type;
	
	private void OnClick()
    {
		switch (type)
        {
			case ButtonType.Home:
				GameController.getInstance().GoHome();
				break;
			
			case ButtonType.Music:
				// Toggles the volume: any positive value becomes 0 and 0 becomes 1, so 0.3 turns
				// to 0 rather than back to 1.
				ApplicationController.GetInstance().MusicVolume = ApplicationController.GetInstance().MusicVolume > 0 ? 0 : 1;
                break;
			
			case ButtonType.Pause:
				GameController.getInstance().PlayerPause();
				break;
			
			case ButtonType.Restart:
				GameController.getInstance().RestartCurrentLevel();
				break;
			
			case ButtonType.Resume:
				GameController.getInstance().PlayerResume();
				break;
			
			case ButtonType.Sound:
				ApplicationController.GetInstance().SoundsVolume = ApplicationController.GetInstance().SoundsVolume > 0 ? 0 : 1;
                break;
				
			case ButtonType.NextLevel:
				GameController.getInstance().NextLevel();
				break;
		}
	}
	
	/// <summary>
	/// Unity stores these as their integer values, so inserting or reordering members changes which
	/// action existing buttons trigger.
	/// </summary>
	public enum ButtonType
    {
		Pause,
		Home,
		Resume,
		Restart,
		Sound,
		Music,
		NextLevel
	}
}
