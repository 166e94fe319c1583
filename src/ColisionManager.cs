/*
 * Runs a two-minute scoring round for the player ball. Particle hits from GreenBalls add diamonds,
 * combo and score and refill hp, while RedBalls hits reset the combo and take 20 hp. A repeating
 * System.Timers timer drains hp, and a one-shot countdown sets hp to 0 when the round ends. Update
 * works out GameSpeed and Time.timeScale from the time left. When hp reaches 0 it pauses through
 * PauseGame, which uses the admob component on the main camera. GameStatics carries the paused,
 * gameEnabled, GameSpeed and diamonds values that admob and bestScore also read or write.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

public class ColisionManager : MonoBehaviour
{
    public Text txtTime, txtCombo;
    public int intCombo = 0;
    public GameObject plusPlus;
    public GameObject chargeParticle;
    /// <summary>
    /// 120000 ms is the two-minute round length.
    /// </summary>
    private Timer countdown = new Timer(120000);
    public float hp = 100;
    public int score = 0;
    List<string> colors = new List<string>();
    List<string> ballcolors = new List<string>();
    public GameObject pauseMenu;
    public Button rewardBTN;
    public Text scorePM, scoreMB, txtMultiplier;
    public GameObject manager;
    public AudioSource GoodBall, BadBall;
    public GameObject MessageBox;
    public int multipler = 1;
    public TextMesh MultiplierMesh;
    /// <summary>
    /// 4000 ms applies only to the first tick; each tick afterwards sets the interval from
    /// GameSpeed.
    /// </summary>
    private Timer timer = new Timer(4000);
    public ParticleSystem GreenBools, RedBools;

    private DateTime roundEnd;
    public Text txtDiamonds;

    // Start is called before the first frame update
    void Start()
    {
        countdown.AutoReset = false;
        countdown.Elapsed += Countdown_Elapsed;
        colors.Add("#2c3e50");
        colors.Add("#182C41");
        colors.Add("#1e272e");

        ballcolors.Add("#F8EFBA");
        ballcolors.Add("#FD7272");
        ballcolors.Add("#0be881");

        timer.AutoReset = true;
        timer.Elapsed += Timer_Elapsed;
    }

    // Released with the scene, else the timers keep firing on the thread pool.
    private void OnDestroy()
    {
        timer.Dispose();
        countdown.Dispose();
    }

    private void Countdown_Elapsed(object sender, ElapsedEventArgs e)
    {
        hp = 0;
    }

    /// <summary>
    /// Runs on a thread-pool thread, not Unity's main thread. The drain per tick equals the
    /// multiplier, capped at 9; for example, multiplier 3 takes 3 hp per tick.
    /// </summary>
    private void Timer_Elapsed(object sender, ElapsedEventArgs e)
    {
        if (!GameStatics.paused)
        {

            if (multipler < 9)
            {
                hp -= multipler;
            }
            else
            {
                hp -= 9;
            }

            // GameSpeed 1 gives a 500 ms interval and GameSpeed 3.4 gives 260 ms, so hp drains
            // faster as the round goes on.
            timer.Interval = 600 - GameStatics.GameSpeed * 100;
        }

    }


    void OnParticleCollision(GameObject other)
    {
        if (other.name == "GreenBalls")
        {
            GameStatics.diamonds = GameStatics.diamonds + 1;
            intCombo = intCombo + 1;
            // From the ninth hit on, the text keeps its x8 label, but intCombo keeps rising and
            // still counts in the score.
            switch (intCombo)
            {
                case 1:
                    txtCombo.text = "Good \n\r x1";
                    break;
                case 2:
                    txtCombo.text = "Nice \n\r x2";
                    break;
                case 3:
                    txtCombo.text = "Splendid \n\r x3";
                    break;
                case 4:
                    txtCombo.text = "Suppppeeer \n\r x4";
                    break;
                case 5:
                    txtCombo.text = "WOW \n\r x5";

                    break;
                case 6:
                    txtCombo.text = "Amazing \n\r x6";
                    break;
                case 7:
                    txtCombo.text = "Incredible \n\r x7";
                    break;
                case 8:
                    txtCombo.text = "Real God \n\r x8";
                    break;
                default:
                    break;
            }

            // With integer division this holds once score >= 10 * m * m. For example, m = 1 needs
            // 10, m = 2 needs 40 and m = 3 needs 90. The multiplier rises by at most one per hit,
            // and the ball and background get new random colours.
            if (score > 9 && 1 + score / (10 * multipler * multipler) >= 2)
            {
                System.Random random = new System.Random();
                int ballColorIndex = random.Next(0, ballcolors.Count);
                Color ballColor = new Color();
                ColorUtility.TryParseHtmlString(ballcolors[ballColorIndex], out ballColor);
                GetComponent<SpriteRenderer>().color = ballColor;
                multipler = multipler + 1;

                int backgroundIndex = random.Next(0, colors.Count);
                Color backgroundColor = new Color();
                ColorUtility.TryParseHtmlString(colors[backgroundIndex], out backgroundColor);
                Camera.main.backgroundColor = backgroundColor;

            }

            txtMultiplier.text = multipler.ToString();

            MultiplierMesh.text = "+" + multipler;

            GoodBall.Play();
            // The multiplier is updated before scoring, so the new value counts. For example, m =
            // 2 and combo 3 give 2 + 2 * 3 = 8.
            score = score + (multipler + multipler * intCombo);
            hp = 100;

            StartCoroutine(SpawnScorePlusPlus());
        }

        if (other.name == "RedBalls")
        {
            intCombo = 0;
            txtCombo.text = string.Empty;
            BadBall.Play();
            hp = hp - 20;
        }

    }
    /// <summary>
    /// The plus effect and the charge particle last 0.5 s of scaled time. The particle is parented
    /// to this ball so that it follows it.
    /// </summary>
    IEnumerator SpawnScorePlusPlus()
    {
        GameObject plusCopy = Instantiate(plusPlus, transform.position, transform.rotation);
        GameObject particle = Instantiate(chargeParticle, transform.position, transform.rotation, transform);
        yield return new WaitForSeconds(0.5f);
        Destroy(plusCopy);
        Destroy(particle);
    }
    // Update is called once per frame
    void Update()
    {
        txtDiamonds.text = GameStatics.diamonds.ToString();
        // With AutoReset off, Enabled returns to false after firing, so while gameEnabled stays
        // true this re-arms the countdown and resets the two-minute clock, before it is read below.
        if (countdown.Enabled == false && GameStatics.gameEnabled == true)
        {
            countdown.Start();
            roundEnd = System.DateTime.Now.AddMinutes(2);
        }

        // Time left until roundEnd; 120 s left gives GameSpeed 1, 0 s gives 3.4.
        TimeSpan timeSpan = roundEnd - System.DateTime.Now;
        // Whole seconds only, since Minutes * 60 + Seconds drops any fraction.
        float time = timeSpan.Minutes * 60 + timeSpan.Seconds;
        GameStatics.GameSpeed = 1f + (120f - time) * 2f / 100f;
        if (!GameStatics.paused)
        {
            txtTime.text = (roundEnd - System.DateTime.Now).Minutes.ToString("00");
            txtTime.text += "  " + (roundEnd - System.DateTime.Now).Seconds.ToString("00");
        }
        else
        {
            txtTime.text = "00  00";
        }


        txtMultiplier.text = multipler.ToString();
        scoreMB.text = score.ToString();

        // Green hits and the reward set hp to exactly 100; this clamp caps anything higher.
        if (hp >= 100)
        {
            hp = 100;
        }
        if (!GameStatics.paused )
        {
            Time.timeScale = GameStatics.GameSpeed;
            // fixedDeltaTime is set to the inverse of the speed; at timeScale 2 it becomes 0.5.
            Time.fixedDeltaTime = 1 / Time.timeScale;
            if (hp <= 0)
            {
                // paused is set first, so this branch and the hp drain in Timer_Elapsed stop until
                // admob sets it back to false.
                GameStatics.paused = true;
                PauseGame();
            }
        }

        // Once started with AutoReset on, the timer keeps firing, so this only starts it the first
        // time.
        if (timer.Enabled == false && GameStatics.gameEnabled == true)
        {
            timer.Start();
        }


    }

    /// <summary>
    /// Freezes game time and shows the pause menu. The message box appears only if a rewarded video
    /// is ready.
    /// </summary>
    void PauseGame()
    {
        Time.timeScale = 0;
        Camera.main.GetComponent<admob>().ShowInterstitial();
        pauseMenu.GetComponent<Animator>().SetBool("play", true);
        if (Camera.main.GetComponent<admob>().rewardBasedVideo.IsLoaded() == true)
        {
            MessageBox.GetComponent<Animator>().SetBool("play", true);
        }



    }


}
