/*
 * Fills one leaderboard row from its data whenever the origin is set: rank visuals, name, score
 * and a default avatar. The player's own row takes its name from the stored user input "name"
 * rather than from the data. SetRank maps the rank through actualRank and uses it as a 1-based
 * index into three sprite lists, falling back when the rank lies past a list's end. needAvatar is
 * set to mark that the row still shows defaultAvatar.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Tournaments.Network;

namespace Tournaments.UI
{
    public class UITournamentUser : UIObject<TournamentUserLeaderBoardData>
    {
        [Header("Components")]
        public UnityEngine.UI.Image backImage;
        public TMP_Text rankText;
        public UnityEngine.UI.Image rankIcon;
        public UnityEngine.UI.Image avatar;
        public TMP_Text userName;
        public TMP_Text scoreText;
        public UnityEngine.UI.Image rewardIcon;
        [Header("Sprites")]
        public Sprite defaultAvatar;
        [Expanded]
        public SpriteDataBase backSprites;
        [Expanded]
        public SpriteDataBase rankSprites;
        [Expanded]
        public SpriteDataBase rewardSprites;

        /// <summary>
        /// Maps the rank from the data to the rank used for sprite selection and the fallback text.
        /// </summary>
        public TournamentActualRank actualRank;

        #region fields
        [System.NonSerialized]
        public bool needAvatar = true;

        private Rank m_rankState;
        public enum Rank {Default,First,Second,Third}
        #endregion

        #region behaviour
        protected override void OnOriginSet()
        {
            SetRank(Origin.rank);
            // Runs after SetRank, so the label ends with the unmapped Origin.rank, replacing any
            // mapped value SetRank wrote.
            rankText.text = Origin.rank.ToString();
            if (Origin.mine)
            {
                if (GameController.Instance.UserInputHasKey("name"))
                {
                    userName.text = GameController.Instance.GetUserInput("name");
                }
                else
                {
                    userName.text = string.Empty;
                }
            }
            else if (!string.IsNullOrEmpty(Origin.name))
            {
                userName.text = Origin.name;
            }
            else
            {
                userName.text = string.Empty;
            }

            scoreText.text = Origin.score.ToString();

            avatar.sprite = defaultAvatar;
            needAvatar = true;
        }
        #endregion

        #region Logic

        private void SetRank(int rank)
        {
            rank = actualRank.GetActualRank(rank);
            // Rank 1 takes asset 0; with three back sprites, rank 5 takes the last one.
            if (rank <= backSprites.Count())
                backImage.sprite = backSprites.GetAsset(rank - 1);
            else
                backImage.sprite = backSprites.LastOrDefault();

            // Ranks inside the icon list show an icon; later ranks hide it and show the number
            // instead.
            if (rank <= rankSprites.Count())
            {
                rankIcon.sprite = rankSprites.GetAsset(rank - 1);
                rankIcon.enabled = true;
            }
            else
            {
                rankText.SetText(rank.ToString());
                rankIcon.enabled = false;
                rankText.enabled = true;
            }

            // Only ranks covered by rewardSprites show a reward icon: with three sprites, ranks 1
            // to 3.
            if (rank <= rewardSprites.Count())
            {
                rewardIcon.sprite = rewardSprites.GetAsset(rank - 1);
                rewardIcon.enabled = true;
            }
            else
            {
                rewardIcon.enabled = false;
            }
        }
        #endregion
    }
}
