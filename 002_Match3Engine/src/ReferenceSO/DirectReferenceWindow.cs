/*
 * A ReferenceWindow asset whose GetSource returns the window set in its field as it is, or null
 * when none is set.
 */
using UnityEngine;

namespace ReferenceSO
{
    [CreateAssetMenu(menuName = Constants.CREATE_ASSET_MENU + "DirectReferenceWindow")]
    public class DirectReferenceWindow : ReferenceWindow
    {
        public UIBaseWindow window;

        public override UIBaseWindow GetSource()
        {
            return window;
        }
    }
}
