/*
 * Maps the arrow keys and the mouse scroll wheel onto BaseInputController's movement and zoom
 * flags, sampled every physics step.
 */
using UnityEngine;

public class KeyboardInputController : BaseInputController
{
    public KeyboardInputController() : base()
    { }

    private void FixedUpdate()
    {
        MovingDown  = Input.GetKey(KeyCode.DownArrow);
        MovingUp    = Input.GetKey(KeyCode.UpArrow);
        MovingRight = Input.GetKey(KeyCode.RightArrow);
        MovingLeft  = Input.GetKey(KeyCode.LeftArrow);
        // The sign of the scroll axis picks the direction; zero leaves both zoom flags false.
        ZoomIn      = Input.GetAxis("Mouse ScrollWheel") > 0;
        ZoomOut     = Input.GetAxis("Mouse ScrollWheel") < 0;
    }
}
