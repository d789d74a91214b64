/*
 * Builds a scrolling tournament leaderboard from pooled row panels. SetData lays out one row per
 * entry, inserts league promotion and demotion planks at the configured places and sizes the
 * scroll content. It then scrolls straight to the remembered position and, after a delay, animates
 * to the player's own row, which a separate self panel follows. Scrolling loads avatars only for
 * rows near the visible area. Avatar sprites are cached per user id and shared by later rows with
 * that id.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Networking;

using DG.Tweening;

using Tournaments.Network;


namespace Tournaments.UI
{
	public class UITournamentUsersContainer : MonoBehaviour
	{
		[System.NonSerialized]
		public int currentType;
		public ScrollRect scrollrect;

		public UITournamentUser templateUser;
		public UITournamentUserSelf selfPanel;
		private TournamentLeaderBoardData m_leaderBoardData;

		private ObjectsPool<UITournamentUser> m_elementsPool;

		public float minScrollDuration = 1f;
		public float scrollDurationPerUser = 0.1f;
		public float scrollStartDelay = 0.3f;

		const string IMG_URL = "https://graph.facebook.com/{0}/picture?height=64&width=64";
		static readonly Vector2 pivot = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// Avatar requests keyed by user id. An entry is added before its sprite arrives, so later
		/// lookups attach to the pending request.
		/// </summary>
		public Dictionary<int, SpriteRequestResponse> avatars = new Dictionary<int, SpriteRequestResponse>();

		public float userHeight;
		public int usersPerScreen;

		public float topPadding;

		public float leaguePlankHeight;
		public GameObject[] leaguePlanks;
		public GameObject[] leaguesBG;
		public SpriteDataBase[] rankSpritesByType;

		List<UITournamentUser> m_userPanels = new List<UITournamentUser>();

		private CoroutineQueue m_requestsQueue;

		private int leagueUpPlace;
		private int leagueDownPlace;

		private int maxUsersCount;

		private int m_count;
		private int m_selfPos;

		/// <summary>
		/// Count of row slots already positioned. It is kept across SetData calls, so only rows
		/// beyond it get a new position.
		/// </summary>
		private int m_capacity;

		/// <summary>
		/// Planks added during the current SetData. Each one pushes later rows down by
		/// leaguePlankHeight.
		/// </summary>
		private int planksCount;

		private EventItem eventItem;

		private TournamentEventItem tournamentEventItem;

		private string tournamentId = "TournamentEvent";


		private void Awake()
		{
			m_elementsPool = new ObjectsPool<UITournamentUser>(templateUser, transform);
			m_requestsQueue = new CoroutineQueue(5, StartCoroutine);
			scrollrect.onValueChanged.AddListener(OnScrollValueChanged);
		}

		public int SelfPosition {
			get { return m_selfPos + 1; }
		}
		public void SetData(TournamentLeaderBoardData data, int LastPosition, SettingsTournamentData settings)
		{
			if (settings != null)
			{
				maxUsersCount = settings.maxCount;
				leagueUpPlace = settings.conditionLevelUp;
				leagueDownPlace = settings.conditionLevelDown;
			}

			MonoSingleton<GameController>.Instance.EventController.TryGetByKey(tournamentId, out eventItem);

			tournamentEventItem = eventItem as TournamentEventItem;

			// LastPosition is one-based. The converted row index is range-checked after the loop.
			int lastPos = LastPosition - 1;

			planksCount = 0;
			m_selfPos = 0;

			Clear();
			m_leaderBoardData = data;

			var list = data.list;

			m_count = list.Length;

			for (int i = 0; i < m_count; i++)
			{
				// Runs before row i is placed, so a plank at this index shifts this row and every
				// row after it.
				CheckLeaguePlanks(i);

				float planksOffset = planksCount * leaguePlankHeight;

				UITournamentUser panel = m_elementsPool.Pop();
				// Only rows beyond the slots positioned earlier are placed. Example: row 3 with
				// userHeight 100, one plank of height 40 and topPadding 10 gives y = -300 - 40 -
				// 10 = -350.
				if (m_capacity <= i)
				{
					m_capacity++;

					panel.transform.localPosition = new Vector3(panel.transform.localPosition.x, -i * userHeight - planksOffset - topPadding);
				}
				m_userPanels.Add(panel);

				panel.rankSprites = rankSpritesByType[currentType];

				panel.Origin = list[i];
				panel.gameObject.SetActive(true);

				if (!list[i].mine)
				{
					panel.Origin = list[i];
					GetAvatar(panel);
				}
				else 
				{
					m_selfPos = i;

					selfPanel.gameObject.SetActive(true);
					selfPanel.rankSprites = rankSpritesByType[currentType];
					selfPanel.Origin = list[i];
					// The player's own row skips its avatar load; the self panel loads it instead.
					panel.needAvatar = false;
					selfPanel.needAvatar = true;
					GetMineAvatar(selfPanel);
		
				}
			}

			// When every entry is inside the promotion zone, the loop never reaches index
			// leagueUpPlace, so the up plank goes below the last row. With 8 entries and
			// leagueUpPlace 10 it is placed at index 8.
			if (m_count > 0 && m_count <= leagueUpPlace)
			{
				AddLeaguePlanks(PlankType.UpPlank, m_count);
			}

			scrollrect.content.sizeDelta = new Vector2(0, (userHeight * m_count + planksCount * leaguePlankHeight));
			if (m_userPanels.Count == 0)
			{
				return;
			}
			// An out-of-range remembered position falls back to the player's own row.
			if (lastPos < 0 || lastPos >= m_userPanels.Count) 
			{
				lastPos = m_selfPos;
			}
			ScrollToPosition(lastPos);
			// If no row in the list is marked mine, m_selfPos is 0.
			selfPanel.SetTarget(m_userPanels[lastPos].transform);
			selfPanel.UpdatePos();
			if (m_selfPos != lastPos)
			{
				InvokeHelper.Invoke(() => {
					// The duration grows with the distance in rows but never drops below
					// minScrollDuration. With 0.1 per user, 25 rows take 2.5 seconds, while 5 rows
					// take minScrollDuration when that is larger than 0.5.
					float duration = Mathf.Max(minScrollDuration, scrollDurationPerUser * Mathf.Abs(m_selfPos - lastPos));
					ScrollToPosition(m_selfPos, false, duration);
					selfPanel.SetTarget(m_userPanels[m_selfPos].transform);
					selfPanel.UpdatePos(duration);
				}, new WaitForSeconds(scrollStartDelay));

			}
		}

		/// <summary>
		/// Adds the promotion plank before row leagueUpPlace and the demotion plank before row
		/// leagueDownPlace. Both can fire for the same index.
		/// </summary>
		private void CheckLeaguePlanks(int index)
		{
			// Plank 0
			int userLeague = tournamentEventItem.GetFirstTournament().League;
			if (index == leagueUpPlace)
			{
				AddLeaguePlanks(PlankType.UpPlank, index);
			}

			// Plank 1
			if (index == leagueDownPlace)
			{
				AddLeaguePlanks(PlankType.DownPlank, index);
			}
		}

		private enum PlankType
		{
			UpPlank,
			DownPlank
		}

		/// <summary>
		/// Positions and shows the plank for the given type and stretches the matching league
		/// background to (m_count + 1) * userHeight. It does nothing unless at least two planks are
		/// assigned. It skips the up plank in league 4 and the down plank in league 0, and it
		/// increments planksCount only when a plank is shown.
		/// </summary>
		private void AddLeaguePlanks(PlankType type, int userIndex)
		{
			GameObject plank = leaguePlanks[0];
			Vector2 plankPosition;
			int bgReplaceIndex;

			int userLeague = tournamentEventItem.GetFirstTournament().League;

			if (leaguePlanks != null && leaguePlanks.Length > 1)
			{
				if (type == PlankType.UpPlank)
				{
					// Проверяем лигу, если в лучшей - не добавляем плашку
					if (userLeague == 4)
					{
						return;
					}

					bgReplaceIndex = 0;
					Vector3 currPos = plank.transform.localPosition;
					plankPosition = new Vector3(currPos.x, -userIndex * userHeight);
				}
				else
				{
					
					// P<roverka na lig>
					if (userLeague == 0)
					{
						return;
					}

					bgReplaceIndex = 1;
					// When a plank was already added, the demotion plank moves down by one plank
					// height to sit below it.
					if (planksCount != 0)
					{
						Vector3 currPos = plank.transform.localPosition;
						plankPosition = new Vector3(currPos.x, -userIndex * userHeight - leaguePlankHeight);
					}
					else
					{
						Vector3 currPos = plank.transform.localPosition;
						plankPosition = new Vector3(currPos.x, -userIndex * userHeight);
					}
				}

				planksCount++;
				plank = leaguePlanks[bgReplaceIndex];
				RectTransform rect = leaguesBG[bgReplaceIndex].GetComponent<RectTransform>();
				rect.sizeDelta = new Vector2(rect.rect.width, (m_count + 1 ) * userHeight);
				plank.transform.localPosition = plankPosition;
				plank.SetActive(true);
			}
		}

		public void Clear()
		{
			int userCount = m_userPanels.Count;
			for (int i = userCount - 1; i >= 0; i--)
			{
				m_userPanels[i].gameObject.SetActive(false);
				m_elementsPool.Push(m_userPanels[i]);
			}
			m_count = 0;
			m_userPanels.Clear();

			selfPanel.gameObject.SetActive(false);
		}

		public void ScrollToSelf()
		{
			ScrollToPosition(m_selfPos);
		}

		/// <summary>
		/// Row 0 maps to the normalized position 1, which is the top. Example: 21 rows and position
		/// 5 give 1 - 5/20 = 0.75. Lists with m_count &lt;= usersPerScreen are not scrolled.
		/// </summary>
		public void ScrollToPosition(int position, bool force = true, float duration = 0f)
		{
			float newPosition = 0f;
			if (m_count > usersPerScreen)
			{
				newPosition = 1f - position / ((float)m_count - 1);
				if (force)
				{
					scrollrect.verticalNormalizedPosition = newPosition;
				}
				else 
				{
					DOTween.To(() => scrollrect.verticalNormalizedPosition, x => scrollrect.verticalNormalizedPosition = x, newPosition, duration).SetEase(Ease.InOutCubic);
				}
			}

			OnScrollValueChanged(scrollrect.verticalNormalizedPosition);
		}

		/// <summary>
		/// Loads the player's avatar for the self panel. The cached sprite is reused only when the
		/// row's aid matches the aid from user input, which is 0 when that key is absent. Otherwise
		/// the row's aid is replaced by the input value and a new request is queued.
		/// </summary>
		public void GetMineAvatar(UITournamentUser user)
		{
			TournamentUserLeaderBoardData origin = user.Origin;
			int aid = 0;
			if (string.IsNullOrEmpty(origin.aid)) 
			{
				origin.aid = "0";
			}

			if (MonoSingleton<GameController>.Instance.UserInputHasKey("aid")) 
			{
				aid = System.Convert.ToInt16(MonoSingleton<GameController>.Instance.GetUserInput("aid"));
			}


			if (avatars.ContainsKey(origin.id)) 
			{
				if (origin.aid.Equals(aid.ToString()))
				{
					avatars[origin.id].GetSprite(user);
				}
				else
				{
					user.Origin.aid = MonoSingleton<GameController>.Instance.GetUserInput("aid");
					GetUserSprite(user);
				}
			}
			else 
			{
				user.Origin.aid = MonoSingleton<GameController>.Instance.GetUserInput("aid");
				GetUserSprite(user);
			}
		}

		/// <summary>
		/// needAvatar makes each panel request its avatar once. It is cleared before the cache
		/// check, so repeated scroll events skip this panel.
		/// </summary>
		public void GetAvatar(UITournamentUser user)
		{
			if (user.needAvatar)
			{
				user.needAvatar = false;
		
				if (avatars.ContainsKey(user.Origin.id))
				{
					avatars[user.Origin.id].GetSprite(user);
				}
				else
				{
					GetUserSprite(user);
				}
			}
		}

		public void OnScrollValueChanged(Vector2 value)
		{
			OnScrollValueChanged(value.y);
		}

		public void OnScrollValueChanged(float value)
		{
			// Converts the normalized value back to a row index, then covers usersPerScreen rows
			// on either side. Example: 21 rows, value 0.75 and usersPerScreen 6 give index 5 and
			// rows 0 to 11.
			int index = Mathf.FloorToInt(((value - 1) * (m_count - 1)) * -1);
			int start = Mathf.Max(0, index - usersPerScreen);
			int end = Mathf.Min(m_count, index + usersPerScreen + 1);

			for (int i = start; i < end; i++)
			{
				GetAvatar(m_userPanels[i]);
			}
		}

		/// <summary>
		/// Reuses the existing request for this id, or registers a new one bound to this panel, and
		/// then queues the load.
		/// </summary>
		private void GetUserSprite(UITournamentUser user)
		{
			SpriteRequestResponse response;
			if (avatars.ContainsKey(user.Origin.id))
			{
				response = avatars[user.Origin.id];
			}
			else 
			{
				 response = new SpriteRequestResponse(user);
				avatars.Add(user.Origin.id, response);
			}
			m_requestsQueue.Run(GetUserSpriteCoroutine(user, response));
		}

		private IEnumerator GetUserSpriteCoroutine(UITournamentUser user, SpriteRequestResponse response)
		{
			// An aid of -1 with a non-empty fb value selects a downloaded profile picture. Any
			// other aid picks a sprite from the local Avatars database, falling back to its asset
			// at index 0.
			int aid = System.Convert.ToInt16(user.Origin.aid);
			if (aid.Equals(-1) && !string.IsNullOrEmpty(user.Origin.fb))
			{
				UnityWebRequest www = UnityWebRequestTexture.GetTexture(string.Format(IMG_URL, user.Origin.fb));
				yield return www.Send();
				if (!www.isNetworkError)
				{
					Texture2D texture = DownloadHandlerTexture.GetContent(www);

					Sprite sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), pivot);
					response.SetSprite(sprite);
				}
			}
			else
			{
				SpriteDataBase sdb = MonoSingleton<AssetBundlesLoader>
					.Instance.GetSpriteDataBase(string.Empty, "Avatars");

				Sprite sprite = sdb.GetAsset(aid);
				if (sprite)
				{
					response.SetSprite(sprite);
				}
				else
				{
					response.SetSprite(sdb.GetAsset(0));
				}
			}
		}

		/// <summary>
		/// Shares one avatar sprite among the panels that show the same user id. Before the sprite
		/// arrives it remembers only the most recent panel that asked. SetSprite then applies the
		/// sprite to that panel if it still exists, since Unity's boolean check also treats a
		/// destroyed panel as missing.
		/// </summary>
		public class SpriteRequestResponse
		{
			private Sprite m_sprite;
			private UITournamentUser m_user;

			public SpriteRequestResponse(UITournamentUser user)
			{
				m_user = user;
			}

			public void GetSprite(UITournamentUser user)
			{
				if (m_sprite != null)
				{
					user.avatar.sprite = m_sprite;
				}
				else 
				{
					m_user = user;
				}
			}

			public void SetSprite(Sprite sprite)
			{
				m_sprite = sprite;
				if (m_user)
				{
					m_user.avatar.sprite = m_sprite;
				}
			}
		}
	}
}
