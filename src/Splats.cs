/*
 * Plays a squish sound when a splat appears, picking one of two clips from the game score, then
 * starts the child animator's fade-out and destroys the splat 4.1 seconds later.
 */
using UnityEngine;

public class Splats : MonoBehaviour {

    Animator anim;
    private FruitRanger.GameManager_Master gameManagerMaster;
    private GameManager_Audio AudioManager;

    void OnEnable()
    {
        SetInitialReferences();
        PlaySquish();
    }

	/// <summary>
	/// OnEnable runs before Start, so anim is already set here.
	/// </summary>
	void Start () {
        anim.SetTrigger("FadeOut");
        Destroy(gameObject, 4.1f);
	}

    void PlaySquish()
    {
        audioSourceProperties _audio = new audioSourceProperties();
        _audio.audioIndex = (int)AudioList.Fruit_Squish;
        _audio.loop = false;
        //play fruit_squish_1 if score is even, fruit_squish_2 if score is odd
        if (gameManagerMaster.CallGetGameScoreEvent() % 2 == 0)
        {
            _audio.name = AudioName.Fruit_Squish_1;
        }
        else
        {
            _audio.name = AudioName.Fruit_Squish_2;
        }
        // Half the volume used for the fruit thud and spark.
        _audio.volume = 0.25f;
        AudioManager.Play(_audio);
    }

    void SetInitialReferences()
    {
        anim = transform.GetChild(0).GetComponent<Animator>();
        gameManagerMaster = GameObject.Find("GameManager").GetComponent<FruitRanger.GameManager_Master>();
        AudioManager = GameObject.Find("AudioManager").GetComponent<GameManager_Audio>();
    }
}
