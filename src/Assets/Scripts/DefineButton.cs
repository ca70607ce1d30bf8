// Missing from the first commit: what the game's own buttons (RepeatButton, NoDrawingButton) have in common, their four events.
using UnityEngine.Events;

/// <summary>
/// 自定义按钮
/// </summary>
public interface DefineButton
{
    UnityEvent buttonEnter { get; set; }
    UnityEvent buttonDown { get; set; }
    UnityEvent buttonExit { get; set; }
    UnityEvent buttonClick { get; set; }
}
