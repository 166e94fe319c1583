/*
 * Handles the ball-choice menu. Start puts the Sprites onto the Buttons in order and maps indices
 * 2 to 6 to achievement ids. SelectThisBall applies indices 0 and 1 at once. Higher indices are
 * applied only if Social reports the matching achievement as completed. Either way this menu's
 * animator is hidden and MainMenu is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class BallsControll : MonoBehaviour
{
    public SpriteRenderer Player;
    public Animator MainMenu;
    public List<Sprite> Sprites;
    public List<Image> Buttons;
    Dictionary<int, string> Achievements = new Dictionary<int, string>();

    private void Start()
    {
        int i = 0;
        foreach(var item in Buttons)
        {

            // Sprites needs at least as many entries as Buttons, because both are indexed by the
            // same counter.
            item.sprite = Sprites[i];
            i++;
        }
        Achievements.Add(2, "ACHIEVEMENT_ID_2");
        Achievements.Add(3, "ACHIEVEMENT_ID_3");
        Achievements.Add(4, "ACHIEVEMENT_ID_4");
        Achievements.Add(5, "ACHIEVEMENT_ID_5");
        Achievements.Add(6, "ACHIEVEMENT_ID_6");
    }

    public void SelectThisBall(int img)
    {
        if(img<2)
        {
            Player.sprite = Sprites[img];
            GetComponent<Animator>().SetBool("play", false);
            MainMenu.SetBool("play", true);
        }
        if(img>=2)
        {
            // The result arrives through a callback. Here img has to be one of the keys 2 to 6
            // added in Start for the dictionary lookup to succeed.
            Social.LoadAchievements(
                (achieve) =>
                {
                    foreach(var item in achieve)
                    {
                        if(Achievements[img] == item.id && item.completed == true)
                        {
                            Player.sprite = Sprites[img];
                            GetComponent<Animator>().SetBool("play", false);
                            MainMenu.SetBool("play", true);
                        }
                    }
                        
                });
        }
        
    }
    private void Update()
    {
    }
}
