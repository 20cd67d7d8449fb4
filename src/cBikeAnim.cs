/*
 * Loads 21 bike sprite frames from Resources and, every 0.03 seconds, steps one frame according to
 * the racer's horizontal axis, easing back toward the middle frame 10 when the axis is zero.
 */
using UnityEngine;

public class cBikeAnim : MonoBehaviour {

	private Sprite[] m_sprites;
	private SpriteRenderer m_sr;
	private int m_curFrame = 10;
	private float m_timeToChangeFrame;

	public int m_spriteIndex = 1;

	private cRacer m_racer;

	// Use this for initialization
	void Start () {
	
		m_sprites = new Sprite[21];
		
		for(int i = 0; i < 21; i ++)
		{
			// With m_spriteIndex 1 and i 7 the path becomes Bikes/b1/b1_0007, so each name ends in
			// four digits.
			string _name = "Bikes/b" + m_spriteIndex + "/b" + m_spriteIndex + "_00";
			if(i < 10)
			{
				_name += "0" + i;
			}
			else{
				_name += "" + i;
			}

			Texture2D _texture2d = Resources.Load(_name) as Texture2D;
			m_sprites[i] = Sprite.Create(_texture2d, new Rect(0,0,_texture2d.width,_texture2d.height), new Vector2(0.5f,0.5f));
		}


		m_sr = GetComponent<SpriteRenderer>();

		m_sr.sprite = m_sprites[m_curFrame];

		// The racer is read once here, so a CarController2D on the same object must already have
		// it set.
		m_racer = gameObject.GetComponent<CarController2D>().m_racer;
	}
	
	// Update is called once per frame
	void Update () {
	
		m_timeToChangeFrame -= Time.deltaTime; 

		if(m_timeToChangeFrame <= 0.0f)
		{
			// A negative axis raises the frame index and a positive one lowers it, each clamped to
			// the array ends.
			if(m_racer.getHorAxis() < 0.0f)
			{
				m_curFrame ++;
				if(m_curFrame>m_sprites.Length-1)m_curFrame=m_sprites.Length-1;
			}
			else if(m_racer.getHorAxis() > 0.0f)
			{
				m_curFrame --;
				if(m_curFrame<0)m_curFrame=0;
			}
			else
			{
				if(m_curFrame<10)m_curFrame++;
				else if(m_curFrame>10)m_curFrame--;
			}

			m_sr.sprite = m_sprites[m_curFrame];
			m_timeToChangeFrame = 0.03f;
		}
	}
}
