/*
 * Keeps one persistent save object in memory and moves it between disk, the game server and scene
 * objects. ReadAll loads it and marks the controller ready, and SaveAll copies live state into it
 * before it writes locally and uploads. The cache methods add, update or remove character and
 * particle records in that same save object, so callers must run ReadAll before using them.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Cutscene;
using Match3Engine;
using UnityEngine;

namespace Assets.Scripts.Core
{
	public class StorageController : MonoSingleton<StorageController>
	{
		public const string SAVE_FILENAME = "data.json";

		public const string SAVE_FILENAME_COPY = "data_copy.json";

		public const string SETTINGS_FILENAME = "settings.xml";

		public const string BUNDLES_FILENAME = "bundles_{0}.json";

		/// <summary>
		/// Not read or written in any of the methods shown.
		/// </summary>
		private bool _gameStarted;

		/// <summary>
		/// While set, SaveAll skips writing, so a save cannot capture state that is still being
		/// reapplied.
		/// </summary>
		public bool WaitForReapply = false;

		public SaveUserData data;

		public System.Action OnUserProgressLoaded;

		public ProgressData Progress => data.progressData;

		public IAPHistory IAPHistory => data.iapData.IAPHistory;

		public SessionsData SessionsHistory => data.SHBlock;

		/// <summary>
		/// False from Init until ReadAll finishes, so callers can wait for loaded progress.
		/// </summary>
		public bool isReady { get; private set; }

		protected override void Init()
		{
			base.Init();
			// Keeps the storage controller alive across scene loads, which keeps the single loaded
			// save in memory.
			Object.DontDestroyOnLoad(base.gameObject);
			isReady = false;
		}

		public int GetLastSessionTime()
		{
			// A zero SaveTime means progress was never saved, so the current time stands in. For
			// example, a fresh profile reports now.
			if (Progress.SaveTime > 0)
			{
				return Progress.SaveTime;
			}
			return DateTimeUtils.GetCurrentTime();
		}

		public void ReadAll()
		{
			data = GlobalStorageController.Instance.LocalStorage.GetLocalSaves();
			GameServer.Instance.SessionTracker.OnReadSave();
			// Listeners run before isReady becomes true, so they must not wait on that flag.
			if (OnUserProgressLoaded != null)
			{
				OnUserProgressLoaded();
			}
			isReady = true;
		}

		public void SaveAll(bool fromMatch3 = false)
		{
			// The session record is saved on every call, even when progress itself is not written.
			GameServer.Instance.SessionTracker.SaveSession();
			// Inside the match-3 scene, only calls flagged as coming from match-3 may save
			// progress.
			if (fromMatch3 || MonoSingleton<SceneLoader>.Instance.CurrentSceneName != "Match3Scene")
			{
				// Skips the save while a reapply is pending or actions are still running, so
				// half-applied state is not stored.
				if (!WaitForReapply && (!MonoSingleton<ActionManager>.HasInstance || !MonoSingleton<ActionManager>.Instance.IsRunning))
				{
					// Pulls live state into the save blocks before the local write and the upload,
					// so both carry the same snapshot.
					data.Update();
					GameServer.Instance.SessionTracker.SaveSession();
					GlobalStorageController.Instance.LocalStorage.SaveUserProgress(data);
					GameServer.Instance.UploadSave(data);
				}
			}
		}

		public void AddCharactersInCache(CharacterSystem.BaseCharacter chr)
		{
			List<CharacterData.SCharacter> list = data.characterData.сharacters;
			// Records are matched by character name. A match is updated in place, and a name with
			// no match gets a new record that is appended after its fields are set.
			CharacterData.SCharacter sCharacter = list.Find((CharacterData.SCharacter x) => x.CharacterName == chr.characterName);
			bool isNew = false;
			if (sCharacter == null)
			{
				sCharacter = new CharacterData.SCharacter();
				isNew = true;
			}
			sCharacter.CharacterName = chr.characterName;
			sCharacter.PrefabName = chr.gameObject.name;
			sCharacter.IdleEnabled = chr.CharacterAI != null && chr.CharacterAI.IsEnabled;
			sCharacter.Position = chr.GetPosition();
			sCharacter.Rotation = chr.GetRotation();
			if (isNew)
			{
				list.Add(sCharacter);
			}
		}

		public void RemoveCharacterFromCache(CharacterSystem.BaseCharacter chr)
		{
			List<CharacterData.SCharacter> list = data.characterData.сharacters;
			// Removes only the first record with a matching name. An unknown name changes nothing.
			int index = list.FindIndex((CharacterData.SCharacter x) => x.CharacterName == chr.characterName);
			if (index != -1)
			{
				list.RemoveAt(index);
			}
		}

		public void AddParticlesInCache(BaseParticle prt)
		{
			List<ParticleData.SParticle> list = data.particleData.particles;
			ParticleData.SParticle sParticle = list.Find((ParticleData.SParticle x) => x.ParticleName == prt.ParticleName);
			bool isNew = false;
			if (sParticle == null)
			{
				sParticle = new ParticleData.SParticle();
				isNew = true;
			}
			sParticle.ParticleName = prt.ParticleName;
			sParticle.PrefabName = prt.gameObject.name;
			sParticle.Position = prt.GetPosition();
			sParticle.Rotation = prt.GetRotation();
			if (isNew)
			{
				list.Add(sParticle);
			}
		}

		public void RemoveParticleFromCache(BaseParticle prt)
		{
			List<ParticleData.SParticle> list = data.particleData.particles;
			int index = list.FindIndex((ParticleData.SParticle x) => x.ParticleName == prt.ParticleName);
			if (index != -1)
			{
				list.RemoveAt(index);
			}
		}

		public void SpawnSavedCharacters()
		{
			data.characterData.Apply();
		}

		public bool SaveExists()
		{
			// Checks for the main save file in the persistent data folder, not for the copy.
			return File.Exists(Application.persistentDataPath + "/data.json");
		}
	}
}
