/*
 * Keeps pools of dialogue and icon bubbles under a shared parent, each pool seeded with its scene
 * template. ShowBubble reuses an inactive bubble of the requested type or clones the template,
 * shows it with the given settings and refreshes the parent. Without forceShow, an already visible
 * bubble of that type is returned unchanged. HideAllImmidiate hides every pooled bubble, templates
 * included.
 */
using System.Collections.Generic;
using CharacterSystem;
using UnityEngine;


public class UIBubbles : MonoBehaviour
{
    public Transform parent;

    public UIDialogueBubble dialogueBubble;
    public UIIconsBubble iconsBubble;
    public UIDialogueBubbleCharacterPoints bubbleSpots;

    /// <summary>
    /// Pools only grow; clones are kept for reuse and never destroyed here.
    /// </summary>
    private List<UIBubble> dialogueBubbles = new List<UIBubble>();
    private List<UIBubble> iconsBubbles = new List<UIBubble>();

    private void Awake()
    {
        dialogueBubbles.Add(dialogueBubble);
        iconsBubbles.Add(iconsBubble);
    }

    public void HideAllImmidiate()
    {
        foreach (UIBubble bubble in dialogueBubbles)
        {
            bubble.Hide();
        }
        foreach (UIBubble bubble in iconsBubbles)
        {
            bubble.Hide();
        }
    }

    public void ShowBubble<T>(BubbleSettings bubbleSettings, out UIBubble bubble) where T : UIBubble
    {
        if (bubbleSettings.forceShow)
        {
            ShowBubbleLogic<T>(bubbleSettings, out bubble);
            return;
        }

        List<UIBubble> bubbles;
        UIBubble primalBubble;

        GetBubbles<T>(out bubbles, out primalBubble);

        // When a bubble of this type is visible, it is handed back and the new settings are not
        // applied.
        bubble = bubbles.Find((UIBubble e) => { return e.gameObject.activeInHierarchy == true; });
        if (bubble == null)
        {
            ShowBubbleLogic<T>(bubbleSettings, out bubble);
        }
    }

    private void ShowBubbleLogic<T>(BubbleSettings bubbleSettings, out UIBubble bubble) where T : UIBubble
    {
        List<UIBubble> bubbles;
        UIBubble primalBubble;

        GetBubbles<T>(out bubbles, out primalBubble);

        // The template is itself a pool member, so it is the first one shown while it is inactive.
        bubble = bubbles.Find((UIBubble e) => { return e.gameObject.activeInHierarchy == false; });
        if (bubble == null)
        {
            // Instantiate clones the whole template object, and each clone gets its own copy of
            // bubbleSpots.
            bubble = Instantiate(primalBubble) as UIBubble;
            bubbles.Add(bubble);
            UIDialogueBubbleCharacterPoints bubbleUpdateController = Instantiate(bubbleSpots) as UIDialogueBubbleCharacterPoints;
            bubble.bubbleSpots = bubbleUpdateController;
            
            bubbleUpdateController.transform.SetParent(parent);
            bubble.transform.SetParent(parent);
            // Scales are reset to one after reparenting, because SetParent keeps the world scale
            // by default.
            bubble.transform.localScale = Vector3.one;
            bubbleUpdateController.transform.localScale = Vector3.one;
        }

        bubble.Show(bubbleSettings);
        RefreshCanvasRenderer();
    }

    private void GetBubbles<T>(out List<UIBubble> bubbles, out UIBubble primalBubble) where T : UIBubble
    {
        bubbles = null;
        primalBubble = null;

        // Any other T leaves both outputs null, and the caller's Find then throws.
        if (typeof(T) == typeof(UIDialogueBubble))
        {
            bubbles = dialogueBubbles;
            primalBubble = dialogueBubble;
        }
        else if (typeof(T) == typeof(UIIconsBubble))
        {
            bubbles = iconsBubbles;
            primalBubble = iconsBubble;
        }
    }

    public void RefreshCanvasRenderer()
    {
        // Switching the parent off and on makes Unity run disable and enable again on every bubble
        // under it.
        parent.gameObject.SetActive(false);
        parent.gameObject.SetActive(true);
    }

    public class BubbleSettings
    {
        public BaseCharacter character;
        public string text;
        public bool forceShow;
        public bool useBorders;

        public bool overrideOffset;
        public Vector3 offset = Vector3.zero;
        
    }
}
