using UnityEngine;



namespace Match3Engine.FUE
{
	public abstract class AdditionalItem : MonoBehaviour
	{
		public string key;
		RectTransform rectTransform;

		public RectTransform RectTransform
		{
			get
			{
				if (rectTransform == null) rectTransform = GetComponent<RectTransform>();
				return rectTransform;
			}
		}
        
        public GameObject webGL, mobile;
        public bool enableFromStart;

    	private void Start()
    	{
    	    if (enableFromStart)
				EnableHand(this);
		}

		public void EnableHand(AdditionalItem item)
		{
            bool targetBoolean = false;
            #if !UNITY_WEBGL
            targetBoolean = true;
            #endif
            
            if (item.webGL)
                item.webGL.gameObject.SetActive(!targetBoolean);
            if (item.mobile)
                item.mobile.gameObject.SetActive(targetBoolean);
		}

		public virtual AdditionalItem CreateItem(Transform root)
		{
			var newItem = root.InstantiateClone(transform, root, Sibling.SetAsLastSibling).GetComponent<AdditionalItem>();
			EnableHand(newItem);
			return newItem;
		}

		public virtual void DestroyItem()
		{
			Destroy(gameObject);
		}
	}
}
