/*
 * Shows one randomly chosen booster hint: a combination sprite, its position, one booster object
 * and a position for the booster root. The combinations, localAdviseRectPositions and
 * localBombRectPositions arrays are indexed by the same number as boosters, so each needs at least
 * boosters.Length entries. Start must run before a hint is shown, because it fixes the range of
 * that index.
 */
using UnityEngine;
using UnityEngine.UI;

public class Match3LoadingAdvice : MonoBehaviour
{
   
    [SerializeField] private Sprite[] combinations;

    public Vector2[] localBombRectPositions;
    public Vector2[] localBombRectScale;
    public Vector2[] localAdviseRectPositions;
    [SerializeField] private RectTransform boostersRoot;
    public GameObject[] boosters;

    [SerializeField] private Image comboImage;
    [SerializeField] private Image splashImage;

    int boosterHintIndex;
    int rangeLimit;

    void Start()
    {
        rangeLimit = boosters.Length;
    } 

    public void ShowMatch3Hint(bool showHint)
    {
        this.HintImagesStatus(showHint);
        for (int i = 0; i < boosters.Length; i++)
        {
            boosters[i].SetActive(false);
        }

        if (showHint) SetBoosterHintImages();
        
    }

    private void HintImagesStatus(bool status)
    {
        comboImage.enabled = status;
        splashImage.enabled = status;
    }

    private void SetBoosterHintImages()
    {
        // Integer Random.Range excludes its upper bound, so with 3 boosters the index is 0, 1 or
        // 2.
        boosterHintIndex = Random.Range(0, rangeLimit);
        comboImage.sprite = combinations[boosterHintIndex];        
        comboImage.rectTransform.localPosition = localAdviseRectPositions[boosterHintIndex];
        boosters[boosterHintIndex].SetActive(true);
        boostersRoot.localPosition = localBombRectPositions[boosterHintIndex];      
    }
}
