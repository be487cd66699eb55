/*
 * Shows a damage sprite and plays the damage panel animation for a failed QTE, then hides both
 * again. FailureStart and FailureEnd switch them on and off together, and IsEnd reports when the
 * animation has finished.
 */
using UnityEngine;

public class QteFTFailure : MonoBehaviour
{
    private UISprite m_sprite;
    private Animation m_anim;

	// Use this for initialization
	void Start ()
    {
        m_sprite = GameObject.Find("Sprite (Damage)").GetComponent("UISprite") as UISprite;
        m_sprite.enabled = false;
        m_anim = GameObject.Find("Damage_Panel").GetComponent("Animation") as Animation;
        m_anim.Stop();
        m_anim.enabled = false;

        this.enabled = false;
	}
	
    void Awake()
    {
    }
    

	// Update is called once per frame
	void Update ()
    {
	}

    public void FailureStart()
    {
        m_sprite.enabled = true;
        m_anim.enabled = true;
        m_anim.Play();
        this.enabled = true;
    }

    public void FailureEnd()
    {
        m_sprite.enabled = false;
        m_anim.Stop();
        m_anim.enabled = false;
        this.enabled = false;
    }

    public bool IsEnd
    {
        get
        {
            // This is also true before FailureStart, because Start stops the animation.
            return !m_anim.isPlaying;
        }
    }
}
