/*
 * Drives one thrown fruit or bomb, chosen by isFruit: it spins while game time runs at normal
 * speed and is destroyed when it falls below the bottom boundary, is hit by an arrow, or the game
 * manager raises its game-over event. An arrow on a normal fruit spawns a splat and particles and
 * raises the score event, while a freeze or double-score fruit raises its own event instead. A
 * bomb shakes the camera and costs a life in Classic mode or time otherwise. Sounds go through the
 * shared audio manager, and a bomb's looping spark is stopped when it is destroyed.
 */
using UnityEngine;

public class Fruit : MonoBehaviour
{
    /// <summary>
    /// Degrees per frame around z, drawn from -10 to 10 on enable, so each object spins at its own
    /// speed and direction.
    /// </summary>
    float rotateSpeed;
    public Transform particle, TextPoint;
    /// <summary>
    /// Lets DestroyGameObject act once, since game over, an arrow hit and falling off the bottom
    /// can each call it; FixedUpdate also reads it.
    /// </summary>
    private bool destroyed = false;

    private FruitRanger.GameManager_Master gameManagerMaster;
    public bool isFruit;
    
    public GameObject FreezeImage, FreezeText, DoubleScoreImage, DoubleScoreText;
    public Transform Freeze, Gold;
    public enum Effects
    {
        Normal, Freeze, DoubleScore,
    }

    public Effects Effect;

    public Color32 SplatColor;
    public float SplatSize;
    public Transform[] Splat;

    private GameManager_Audio AudioManager;

    void OnEnable()
    {
        SetInitialReferences();
        // Subscribed here and removed in OnDisable, so a destroyed object is no longer reached by
        // a later game over.
        gameManagerMaster.GameOverEvent += DestroyGameObject;
        rotateSpeed = Random.Range(-10f, 10f);
    }

    void OnDisable()
    {
        gameManagerMaster.GameOverEvent -= DestroyGameObject;
    }
    
    void Start ()
    {
        PlaySoundThud();
	
        // Only a bomb starts the looping spark sound.
        if(!isFruit)
            PlaySoundSpark();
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

    void PlaySoundSpark()
    {
        audioSourceProperties _audio = new audioSourceProperties();
        _audio.audioIndex = (int)AudioList.Fruit_Bomb;
        _audio.name = AudioName.Bomb_Spark;
        _audio.loop = true;
        _audio.volume = 0.5f;
        AudioManager.Play(_audio);
    }

    void StopSoundSpark()
    {
        AudioManager.Stop((int)AudioList.Fruit_Bomb);
    }

	void Update ()
    {
        // Needs a time scale of exactly 1, so spinning stops at 0, such as while the Facebook UI
        // hides the game, and at any other scale.
        if(Time.timeScale == 1)
        {
            transform.Rotate(0, 0, rotateSpeed);
        }
    }

    void FixedUpdate()
    {
        if (transform.position.y <= FruitRanger.Boundary.Bottom)
        {
            // A missed fruit costs a life only in Classic mode and only while play is running. A
            // fallen bomb costs nothing. The flag keeps it to one life, as FixedUpdate can run again
            // before Destroy acts.
            if (!destroyed && isFruit && DataManager.Instance.getGameMode() == (int)FruitRanger.GameMode.Classic && gameManagerMaster.isPlay)
            {
                gameManagerMaster.CallReduceLifeEvent();
            }
            DestroyGameObject();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == Tags.Arrow)
        {
            if(isFruit)
            {
                // Only a normal fruit scores through the score event; the freeze and double-score
                // effects replace the splat, particles and score event with their own.
                if(Effect == Effects.Normal)
                {
                    Splating(other.transform.rotation);
                    Particle(other.transform.rotation);
                    gameManagerMaster.CallIncreaseScoreEvent();
                }
                else if (Effect == Effects.Freeze)
                {
                    FreezeEffect();
                }

                else if (Effect == Effects.DoubleScore)
                {
                    DoubleScoreEffect();
                }        
            }
            else
            {
                gameManagerMaster.CallShakeCamEvent();
                Explosing();
                // A bomb hit costs a life in Classic mode and time in every other mode.
                if (DataManager.Instance.getGameMode() == (int)FruitRanger.GameMode.Classic)
                {
                    gameManagerMaster.CallReduceLifeEvent();
                }

                else
                {
                    gameManagerMaster.CallReduceTimeEvent();
                }
            }

            // Every arrow hit removes the object, fruit or bomb.
            DestroyGameObject();
        }
    }

    void DestroyGameObject()
    {
        if(!destroyed)
        {
            // The looping spark started in Start is stopped before the bomb is removed.
            if (!isFruit)
                StopSoundSpark();
            Destroy(gameObject);
            destroyed = true;
        }
    }

    void Particle(Quaternion rotation)
    {
        Instantiate(particle, transform.position, rotation);
    }

    void Splating(Quaternion rotation)
    {
        // Integer Random.Range excludes its maximum, so any index from 0 to Splat.Length - 1 can
        // be picked.
        Transform splat = (Transform)Instantiate(Splat[Random.Range(0, Splat.Length)], transform.position, rotation);
        splat.GetChild(0).transform.GetComponent<SpriteRenderer>().color = SplatColor;
        // xval comes out as -1 or 0, and turning 0 into 1 flips about half the splats
        // horizontally, e.g. SplatSize 2 gives an x scale of -2 or 2.
        int xval = Random.Range(-1, 1);
        if (xval == 0) xval = 1;
        splat.transform.localScale = new Vector3(xval * SplatSize, SplatSize, 1);
    }
    
   void Explosing()
    {
        // The explosion reuses the particle prefab but ignores the arrow's rotation.
        Instantiate(particle, transform.position, Quaternion.identity);
    }

    void FreezeEffect()
    {
        PlaySoundFreeze();
        gameManagerMaster.CallFreezeEvent();
        Instantiate(FreezeText, transform.position, Quaternion.identity);
        Instantiate(Freeze, transform.position, Quaternion.identity);
    }

    void DoubleScoreEffect()
    {
        gameManagerMaster.CallIncreaseDoubleScoreEvent();
        Instantiate(DoubleScoreText, transform.position, Quaternion.identity);
        Instantiate(Gold, transform.position, Quaternion.identity);
        PlaySoundCoin();
    }

    void ReduceTime()
    {
        Instantiate(TextPoint, transform.position, Quaternion.identity);
    }

    void PlaySoundCoin()
    {
        audioSourceProperties _audio = new audioSourceProperties();
        // Plays on the Background_Sound index, unlike the thud and spark, which use the fruit
        // indexes.
        _audio.audioIndex = (int)AudioList.Background_Sound;
        _audio.loop = false;
        _audio.name = AudioName.Coin;
        _audio.volume = 0.5f;
        AudioManager.Play(_audio);
    }

    void PlaySoundFreeze()
    {
        audioSourceProperties _audio = new audioSourceProperties();
        _audio.audioIndex = (int)AudioList.Background_Sound;
        _audio.loop = false;
        _audio.name = AudioName.Freeze;
        _audio.volume = 0.5f;
        AudioManager.Play(_audio);
    }

    void SetInitialReferences()
    {
        gameManagerMaster = GameObject.Find("GameManager").GetComponent<FruitRanger.GameManager_Master>();
        AudioManager = GameObject.Find("AudioManager").GetComponent<GameManager_Audio>();
    }
}
