using UnityEngine.InputSystem;

/// <summary>
/// Les actions du joueur, écrites à la main sous la forme que Unity génère depuis les input actions du projet.
/// </summary>
public class PlayerInputs
{
    public UIControlsActions UIControls = new UIControlsActions();
    public CharacterControlsActions CharacterControls = new CharacterControlsActions();

    public void Enable()
    {
        UIControls.Enable();
        CharacterControls.Enable();
    }

    public void Disable()
    {
        UIControls.Disable();
        CharacterControls.Disable();
    }

    public class UIControlsActions
    {
        public InputAction Pause = new InputAction("Pause", binding: "<Keyboard>/escape");
        public InputAction Choose = new InputAction("Choose", binding: "<Keyboard>/downArrow");
        public InputAction Restart = new InputAction("Restart", binding: "<Keyboard>/r");

        public void Enable()
        {
            Pause.Enable();
            Choose.Enable();
            Restart.Enable();
        }

        public void Disable()
        {
            Pause.Disable();
            Choose.Disable();
            Restart.Disable();
        }
    }

    public class CharacterControlsActions
    {
        /// <summary>Valeur Vector2 : les deux personnages lisent le même Move.</summary>
        public InputAction Move = new InputAction("Move", binding: "<Gamepad>/leftStick");

        public void Enable() => Move.Enable();
        public void Disable() => Move.Disable();
    }
}
