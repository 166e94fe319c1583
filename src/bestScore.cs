/*
 * Keeps the best score and the diamond count as plain text files in
 * Application.persistentDataPath. Start shows the saved best score and loads diamonds into
 * GameStatics. SaveScore overwrites the best score only when the player's ColisionManager score is
 * higher, and it writes the current diamond count each time.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class bestScore : MonoBehaviour
{
    public GameObject Player;
    private string score;
    public Text txtScore;
    // Start is called before the first frame update
    void Start()
    {

        
        string bestScorePath = Path.Combine(Application.persistentDataPath, "bestScore.brt");
        string diamondsPath = Path.Combine(Application.persistentDataPath, "diamonds.brt");
        if (File.Exists(bestScorePath))
        {
            score = File.ReadAllText(bestScorePath);
            txtScore.text = "BEST SCORE\r\n" + score;
        }

        if(File.Exists(diamondsPath))
        {
            // Convert.ToInt32 throws if the file does not hold a whole number.
            GameStatics.diamonds = System.Convert.ToInt32(File.ReadAllText(diamondsPath));
        }



    }

    public void  SaveScore()
    {
        string bestScorePath = Path.Combine(Application.persistentDataPath, "bestScore.brt");
        string diamondsPath = Path.Combine(Application.persistentDataPath, "diamonds.brt");
        if (File.Exists(bestScorePath))
        {
            score = File.ReadAllText(bestScorePath);
            txtScore.text = "Best " + score;
            // The stored text is parsed as Int64 and compared with the int score; an equal score
            // leaves the file unchanged.
            if (System.Convert.ToInt64(score) < Player.GetComponent<ColisionManager>().score)
            {
                File.WriteAllText(bestScorePath, Player.GetComponent<ColisionManager>().score.ToString());
            }

        }
        else
        {
            
            // With no file yet, the current score becomes the best score, whatever it is.
            File.WriteAllText(bestScorePath, Player.GetComponent<ColisionManager>().score.ToString());
        }

        if (File.Exists(diamondsPath))
        {
            score = File.ReadAllText(diamondsPath);
            File.WriteAllText(diamondsPath, GameStatics.diamonds.ToString());
            
        }
        else
        {

            File.WriteAllText(diamondsPath, GameStatics.diamonds.ToString());
        }
    }

    void Update()
    {
    }
}
