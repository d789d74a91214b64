/*
 * Replaces the move-and-scale start step of the gift animation with a one-frame wait, so the gift
 * goes straight from opening to its flight.
 */
using System.Collections;

public class UIDailyProduct : UIAnimatedProduct
{
    public override IEnumerator SendGiftStart()
    {
        yield return null;
    }
}
