/*
 * One selectable avatar in the user-input window. A click hands it to that window's avatar
 * controller, and Select stores its id as the "aid" user input and shows the highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAvatarElement : MonoBehaviour
{
	[SerializeField]
	private Button button;
	public Image avatarImage;
	public Image selected;

	public int id;

	public UIAvatarController AvatarController
	{
		get
		{
			// Resolved on every access instead of being cached.
			return MonoSingleton<UIMainController>.Instance.GetWindow<UIUserInputWindow>("UserInput").avatarController;
		}
	}

	public void Init(Sprite sprite,int id)
    {
		avatarImage.sprite = sprite;
		this.id = id;
    }

	public void SetSelectedOnClick()
	{
		AvatarController.SetSelected(this);
	}

	public void Select()
	{
		MonoSingleton<GameController>.Instance.SetUserInput(  "aid", id.ToString()  );
		selected.gameObject.SetActive(true);
	}

	public void Deselect()
	{
		selected.gameObject.SetActive(false);
	}
}
