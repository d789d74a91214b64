/*
 * On Awake, finds a MainCharacterAI on the same object and copies characterName to it.
 */
namespace CharacterSystem
{
	public class ZebraPerson : BaseCharacter
	{
		private GameController _gameController;

		protected override void Awake()
		{
			base.Awake ();

			CharacterAI = GetComponent <MainCharacterAI>();

			if(CharacterAI != null)
			{
				CharacterAI.characterName = characterName;
			}
		}
	}
}
