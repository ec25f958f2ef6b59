using UnityEngine;

/// <summary>
/// Icon button of the title and the popups. It works as ButtonNormalSet: a release while the pointer
/// is still over it plays the button sound and runs the execution.
/// </summary>
public class ButtonIconSet : ButtonNormalSet{
}
