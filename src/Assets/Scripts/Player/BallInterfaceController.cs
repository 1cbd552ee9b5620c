/*
 * Plain class (not a component) that finds the HUD under the object named "Canvas" by child name
 * and drives it for the ball. Ball builds it in Start, then polls IsJump and calls UpdateScore on
 * every physics step, and calls ShowNextLevelPanel at the finish. The end panel pauses the game,
 * shows the vote panel, then animates the time bonus into the score, and its three buttons each
 * restore time scale and leave through LevelTransit.
 */
using Assets.Scripts.Managers;
using Assets.Scripts.Utilities;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Player
{
    public class BallInterfaceController
    {
        private bool isJump;

        private GameObject canvas;
        private Text scoreText;
        private Text timeText;
        private EventTrigger jumpButton;
        private Slider progressBar;
        private Transform controlsPanel;
        private Transform nextLevelPanel;
        private Transform menuPanel;
        private Transform menuButton;
        private VotePanel votePanel;

        /// <summary>
        /// Every lookup expects the named child to exist; a missing one yields null and the next
        /// member call throws.
        /// </summary>
        public BallInterfaceController()
        {
            IsJump = false;
            
            canvas = GameObject.Find("Canvas");

            scoreText = canvas.transform.FindChild("ScorePanel").GetChild(0).GetComponent<Text>();
            timeText = canvas.transform.FindChild("TimePanel").GetChild(0).GetComponent<Text>();

            menuPanel = canvas.transform.FindChild("PauseMenu");
            menuButton = canvas.transform.FindChild("MenuBtn");
            
            controlsPanel = canvas.transform.FindChild("Controlls");
            jumpButton = controlsPanel.FindChild("JumpButton").GetComponent<EventTrigger>();

            nextLevelPanel = canvas.transform.FindChild("NextLevelPanel");

            nextLevelPanel.FindChild("Next").GetComponent<Button>().onClick.AddListener(GoToNextLevel);
            nextLevelPanel.FindChild("Main").GetComponent<Button>().onClick.AddListener(GoToMainMenu);
            nextLevelPanel.FindChild("Restart").GetComponent<Button>().onClick.AddListener(Restart);
            
            votePanel = canvas.transform.FindChild("PleaseVotePanel").GetComponent<VotePanel>();

            // Press sets and release clears the flag, so IsJump is true only while the button is
            // held.
            UIUtil.AddEventTrigger(jumpButton, JumpPressed, EventTriggerType.PointerDown);
            UIUtil.AddEventTrigger(jumpButton, JumpUnPressed, EventTriggerType.PointerUp);
        }

        public bool IsJump
        {
            get { return isJump; }
            private set { isJump = value; }
        }

        private void JumpPressed()
        {
            IsJump = true;
        }

        private void JumpUnPressed()
        {
            IsJump = false;
        }

        public void UpdateScore(int score, int time)
        {
            scoreText.text = score.ToString();
            timeText.text = time.ToString();
        }

        /// <summary>
        /// Time scale 0 stops physics and scaled time; the HUD and menu are hidden, and the results
        /// appear only after the vote panel calls back.
        /// </summary>
        public void ShowNextLevelPanel(int pointCount, int timeCount, float timeCoefficient)
        {
            Time.timeScale = 0f;

            controlsPanel.gameObject.SetActive(false);
            scoreText.transform.parent.gameObject.SetActive(false);
            timeText.transform.parent.gameObject.SetActive(false);
            menuPanel.gameObject.SetActive(false);
            menuButton.gameObject.SetActive(false);

            votePanel.ShowVotePanel(() =>
            {
                AdsManager.Instance.ShowBanner();

                nextLevelPanel.gameObject.SetActive(true);

                var scoreTextEnd = nextLevelPanel.FindChild("Score").GetComponent<Text>();
                var timeTextEnd = nextLevelPanel.FindChild("Time").GetComponent<Text>();

                progressBar = nextLevelPanel.FindChild("ProgressTime").GetComponent<Slider>();

                // The tween must ignore the frozen time scale; the global default is switched on
                // only while this tween is created, then put back for other tweens.
                DOTween.defaultTimeScaleIndependent = true;
                progressBar.DOValue(1f, 2f).OnUpdate(() =>
                {
                    // Over 2 s the bar runs from 0 to 1, moving time into score: with timeCount
                    // 30, pointCount 100 and coefficient 2, half way shows time 15 and score 130,
                    // and the end shows 0 and 160.
                    timeTextEnd.text = Mathf.RoundToInt(timeCount * (1f - progressBar.value)).ToString();
                    scoreTextEnd.text = Mathf.RoundToInt(pointCount + timeCount * progressBar.value * timeCoefficient)
                        .ToString();
                }).OnComplete(() => { DOTween.defaultTimeScaleIndependent = false; });
                DOTween.defaultTimeScaleIndependent = false;
            });
        }

        /// <summary>
        /// progressBar is assigned only inside the vote callback, so these button handlers rely on
        /// the panel having been shown.
        /// </summary>
        private void GoToMainMenu()
        {
            AdsManager.Instance.DestroyBanner();
            
            progressBar.DORewind();
            
            AdsManager.Instance.DestroyBanner();

            // Time scale is global and outlives scene loads, so it is restored to 1 before
            // leaving.
            Time.timeScale = 1f;
            LevelTransit.Instance.LoadMainMenu();
        }

        private void GoToNextLevel()
        {
            progressBar.DORewind();

            AdsManager.Instance.DestroyBanner();

            Time.timeScale = 1f;
            LevelTransit.Instance.NextLevel();
        }

        private void Restart()
        {
            AdsManager.Instance.DestroyBanner();
            
            progressBar.DORewind();
            LevelTransit.Instance.LoadLevel(LevelTransit.Instance.GetCurrentLevelName(), true);

            Time.timeScale = 1f;
        }
    }
}
