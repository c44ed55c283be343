using UnityEngine;
using System.Collections;

/// <summary>
/// Throws fruits and bombs from spawn points, and arms bomb, freeze and double-score spawns after
/// random cooldowns.
/// </summary>
public class ThrowerController : MonoBehaviour {

    //list of spawn positions
    public Transform[] throwers;

    //list of fruit prefabs
    public GameObject[] fruits;

    //bomb prefab
    public GameObject bomb;

    //cached object of game manager
    private FruitRanger.GameManager_Master gameManagerMaster;

    //variable for how long the throwFruit function interval before being invoked, decreases by score
    private float throwRate;

    //to determine the last used spawn position
    private int lastThrower = -1;

    //a flag to determine whether bomb can spawn
    private bool timeToSpawnBomb;
    private bool timeToSpawnFreeze;
    private bool timeToSpawnGold;

    private GameManager_Audio AudioManager;

    void Start ()
    {
        SetInitialReferences();
        StartCoroutine(ThrowFruit());
        StartCoroutine(ResetThrower());
        // Cooldowns start with the game, so no bomb, freeze or gold fruit appears before its first
        // cooldown ends.
        StartCoroutine(BombCoolingDown());
        StartCoroutine(FreezeCoolingDown());
        StartCoroutine(DoubleScoreCoolingDown());
    }
	
    //this function to spawn a fruit or a bomb in random position for each thrower
    private IEnumerator ThrowFruit()
    {
        while (true)
        {
            // Score is read once per loop, before the wait. For example, score 45 waits 1 second
            // in Classic and 0.7 seconds in Arcade.
            int score = gameManagerMaster.CallGetGameScoreEvent();
            //decrease wait time by increased score for classic mode
            if (DataManager.Instance.getGameMode() == (int)FruitRanger.GameMode.Classic)
            {
                //if score less than 10, wait 2 seconds
                if (score < 10)
                {
                    throwRate = 2;
                }
                //if score between 10-19, wait 1.75 seconds
                else if (score >= 10 && score <= 19)
                {
                    throwRate = 1.75f;
                }
                //if score between 20-29, wait 1.5 seconds
                else if (score >= 20 && score <= 29)
                {
                    throwRate = 1.5f;
                }
                //if score between 30-39, wait 1.25 seconds
                else if (score >= 30 && score <= 39)
                {
                    throwRate = 1.25f;
                }
                //if score between 40-49, wait 1 seconds
                else if (score >= 40 && score <= 49)
                {
                    throwRate = 1f;
                }
                //if score between 50-59, wait .8 seconds
                else if (score >= 50 && score <= 59)
                {
                    throwRate = 0.8f;
                }
                //if score between 60-69, wait .7 seconds
                else if (score >= 60 && score <= 69)
                {
                    throwRate = 0.7f;
                }
                //if score between 70-79, wait .6 seconds
                else if (score >= 70 && score <= 79)
                {
                    throwRate = 0.6f;
                }
                //if score between 80-89, wait .5 seconds
                else if (score >= 80 && score <= 89)
                {
                    throwRate = 0.5f;
                }
                //if score is above 90, wait .4 seconds
                else if (score >= 90)
                {
                    throwRate = 0.4f;
                }
            }
            //decrease wait time by increased score for arcade
            else
            {
                //if score less than 10, wait 1.5 seconds
                if (score < 10)
                {
                    throwRate = 1.5f;
                }
                //if score between 10-19, wait 1.3 seconds
                else if (score >= 10 && score <= 19)
                {
                    throwRate = 1.3f;
                }
                //if score between 20-29, wait 1 seconds
                else if (score >= 20 && score <= 29)
                {
                    throwRate = 1f;
                }
                //if score between 30-39, wait .8 seconds
                else if (score >= 30 && score <= 39)
                {
                    throwRate = 0.8f;
                }
                //if score between 40-49, wait .7 seconds
                else if (score >= 40 && score <= 49)
                {
                    throwRate = 0.7f;
                }
                //if score between 50-59, wait .6 seconds
                else if (score >= 50 && score <= 59)
                {
                    throwRate = 0.6f;
                }
                //if score between 60-69, wait .5 seconds
                else if (score >= 60 && score <= 69)
                {
                    throwRate = 0.5f;
                }
                //if score between 70-79, wait .4 seconds
                else if (score >= 70 && score <= 79)
                {
                    throwRate = 0.4f;
                }
                //if score is above 80, wait .3 seconds
                else if (score >= 80)
                {
                    throwRate = 0.3f;
                }
            }

            yield return new WaitForSeconds(throwRate);

            // Nothing is thrown while play is stopped, but the loop keeps polling at the current
            // rate.
            if (gameManagerMaster.isPlay)
            {
                throwRate = gameManagerMaster.CallGetGameScoreEvent() == 0 ? 3 : (3 - (gameManagerMaster.CallGetGameScoreEvent() / 35));
                Throws();
            }
        }
    }

    //to determine throw a fruit or a bomb
    void Throws()
    {
        //choosing a thrower randomly
        int randomThrower = Random.Range(0, throwers.Length);

        //if the random thrower is equal to previous used thrower, will be incremented
        if(lastThrower == randomThrower)
        {
            randomThrower++;
        }

        //if the thrower is on the limit, then the random thrower back to 0
        if(randomThrower > 3)
        {
            randomThrower = 0;
        }

        //if random thrower is greater than 3, then randomThrower will be 0
        randomThrower = randomThrower > 3 ? 0 : randomThrower;

        GameObject obj;
        //if time to spawn is true and the randomize number is equal to 1
        if (timeToSpawnBomb && Random.Range(0, 2) == 1)
        {
            //spawn the bomb
            obj = Instantiate(bomb, throwers[randomThrower].position, throwers[randomThrower].rotation) as GameObject;
            PlaySoundThud();
            // Disarming and restarting the cooldown allows at most one bomb per cooldown.
            timeToSpawnBomb = false;
            //start the bomb's cooldown
            StartCoroutine(BombCoolingDown());
        }
        else
        {
            //spawn a fruit
            obj = Instantiate(fruits[Random.Range(0, fruits.Length)], throwers[randomThrower].position, throwers[randomThrower].rotation) as GameObject;
            PlaySoundThud();

            // Double-score fruits appear only in Classic, and freeze fruits only in Arcade.
            if (DataManager.Instance.getGameMode() == (int)FruitRanger.GameMode.Classic)
            {
                if (timeToSpawnGold && Random.Range(0, 2) == 1)
                {
                    Debug.Log("timetospawngold");
                    obj.GetComponent<Fruit>().Effect = Fruit.Effects.DoubleScore;
                    obj.GetComponent<Fruit>().DoubleScoreImage.SetActive(true);
                    timeToSpawnGold = false;
                    StartCoroutine(DoubleScoreCoolingDown());
                }
            }
            else
            {
                // Rounding a float in [0, 1] yields 1 for values of 0.5 and up, which is about
                // half the time.
                if (DataManager.Instance.getGameMode() == (int)FruitRanger.GameMode.Arcade && timeToSpawnFreeze && Mathf.Round(Random.Range(0f, 1f)) == 1f)
                {
                    obj.GetComponent<Fruit>().Effect = Fruit.Effects.Freeze;
                    obj.GetComponent<Fruit>().FreezeImage.SetActive(true);
                    timeToSpawnFreeze = false;
                    StartCoroutine(FreezeCoolingDown());
                }
            }
        }

        //throw the object / add force to the object
        obj.GetComponent<Rigidbody2D>().AddForce(obj.transform.up * Random.Range(500f, 600f));

        //remember the last thrower
        lastThrower = randomThrower;
    }

    //to make the bomb appearance to be random
    private IEnumerator BombCoolingDown()
    {
        //range of cooldown, decreased by score
        float bombRate = gameManagerMaster.CallGetGameScoreEvent() == 0 ? 9f : (9f - (gameManagerMaster.CallGetGameScoreEvent() / 20f));
        // Score is sampled when the cooldown starts. At score 40, bombRate is 9 - 2 = 7 and the
        // wait is 6.5 to 7.5 seconds.
        yield return new WaitForSeconds(Random.Range(bombRate - 0.5f, bombRate + 0.5f));
        timeToSpawnBomb = true;
    }

    private IEnumerator FreezeCoolingDown()
    {
        // Unlike the bomb cooldown, this one grows with score: 10 seconds at score 0, then 20 +
        // score, so 30 seconds at score 10.
        float freezeRate = gameManagerMaster.CallGetGameScoreEvent() == 0 ? 10 : (20 + gameManagerMaster.CallGetGameScoreEvent());
        yield return new WaitForSeconds(Random.Range(freezeRate - 0.5f, freezeRate + 0.5f));
        timeToSpawnFreeze = true;
    }

    private IEnumerator DoubleScoreCoolingDown()
    {
        // Both branches give 15 + score, so score 0 gives 15 seconds and score 20 gives 35
        // seconds.
        float DoubleScoreRate = gameManagerMaster.CallGetGameScoreEvent() == 0 ? 15 : (15 + gameManagerMaster.CallGetGameScoreEvent());
        yield return new WaitForSeconds(Random.Range(DoubleScoreRate - 0.5f, DoubleScoreRate + 0.5f));
        timeToSpawnGold = true;
    }

    //reset last used thrower to -1, which means no thrower has been used before
    private IEnumerator ResetThrower()
    {
        // Runs only once, so the last-thrower memory is cleared a single time, one second after
        // start.
        yield return new WaitForSeconds(1);
        lastThrower = -1;
    }

    void PlaySoundThud()
    {
        audioSourceProperties _audio = new audioSourceProperties();
        _audio.audioIndex = (int)AudioList.Fruit_Game;
        _audio.name = AudioName.Fruit_Thud;
        _audio.loop = false;
        _audio.volume = 0.5f;
        AudioManager.Play(_audio);
    }

    void SetInitialReferences()
    {
        gameManagerMaster = GameObject.Find("GameManager").GetComponent<FruitRanger.GameManager_Master>();
        AudioManager = GameObject.Find("AudioManager").GetComponent<GameManager_Audio>();
    }

}
