/*
 * Shows or hides the happy or the sad character pose, chosen by the happy flag; each pose has its
 * own move-tween element.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Match3Engine;

public class UIMatch3AliceWindow : UIBaseWindow
{
  public UITweenMoveAnimation HappyAliceTrans;
  public UITweenMoveAnimation SadAliceTrans;

  public void ShowAlice(bool happy)
  {
    if (happy)
      HappyAliceTrans.ShowElement();
    else
      SadAliceTrans.ShowElement();
  }
  public void HideAlice(bool happy)
  {
    if (happy)
      HappyAliceTrans.HideElement();
    else
      SadAliceTrans.HideElement();
  }
}
