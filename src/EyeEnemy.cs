/*
 * Runs an eye enemy that moves up one stage each time something enters its trigger, then fires
 * bullets and removes itself. Start reads the starting stage from the object's name, shifts the
 * position slightly at random, may pick a directional skin, and calls v_stages. v_stages chooses
 * which sub-eye Animators are active and sets an i_position value on the main Animator.
 * OnTriggerEnter2D raises i_stage and calls v_stages again; after stage 4 it starts iEnum_bullets,
 * which fires one bullet per direction through v_bullets. v_return_g_i_rlud reads the i_position
 * value that v_stages set to map a direction letter to a sub-eye.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class EyeEnemy : MonoBehaviour
{
	/// <summary>
	/// Sub-eye Animators at indexes 0 to 3; v_stages activates one, two, three or all four of them
	/// depending on the stage.
	/// </summary>
	public List<Animator> anim_list_i = new List<Animator>();
	/// <summary>
	/// Index 0 is the sprite set at the start of every stage; index 1 replaces it at stage 4.
	/// </summary>
	public List<Sprite> sp_list_i_cornea_idle_angry = new List<Sprite>();
	public List<SpriteRenderer> sr_list_i_cornea = new List<SpriteRenderer>();
	public List<Sprite> sp_list_skins = new List<Sprite>();
	public CircleCollider2D bodyCollider;
	public Animator anim;
	/// <summary>
	/// Runs from 0 to 4 while the enemy is alive, and is set to -10 once the bullets start.
	/// </summary>
	public int i_stage = 0;
	public GameObject sleepIcon;
	public Transform t_i_0_cornea_movement;
	public Animator anim_i_cornea_movement;
	public SpriteRenderer sp_skins;
	/// <summary>
	/// Holds r, l, u or d, read from the skin sprite's name, or "m" when no skin is shown; v_stages
	/// uses it to limit which position names can be chosen.
	/// </summary>
	public string s_skins_rlud;

	void Start()
	{
		// The object name must parse as an integer, or int.Parse throws.
		i_stage = int.Parse(gameObject.name);

		int i_random = 0;


		// Set Color //
		for (int z = 0; z < sr_list_i_cornea.Count; z++)
		{
			sr_list_i_cornea[z].color = its_controller.instance.img_bg.color;
		}


		// Set position Zero // 
		Vector3 v3 = transform.position;
		// Integer Range excludes its maximum, so 0, 1 and 2 shift the axis by -0.1, by +0.1 or not
		// at all.
		i_random = UnityEngine.Random.Range(0, 3);
		if (i_random == 0)
		{
			v3.x -= 0.1f;
		}
		else if (i_random == 1)
		{
			v3.x += 0.1f;
		}
		i_random = UnityEngine.Random.Range(0, 3);
		if (i_random == 0)
		{
			v3.y -= 0.1f;
		}
		else if (i_random == 1)
		{
			v3.y += 0.1f;
		}
		transform.position = v3;
		/////////////////////////////// 


		// Set special skins //
		i_random = UnityEngine.Random.Range(0, 20);
		// Values 10 to 19, half of the outcomes, show no skin; 0 to 9 index sp_list_skins, so that
		// list needs at least ten sprites.
		if (i_random >= 10)
		{
			s_skins_rlud = "m";
			v_stages();
			return;
		}

		sp_skins.gameObject.SetActive(true);
		sp_skins.sprite = sp_list_skins[i_random];
		// The character at index 10 of the sprite name is used as the direction letter, so the
		// name needs at least 11 characters.
		s_skins_rlud = sp_skins.sprite.name[10].ToString();
		i_random = UnityEngine.Random.Range(0, 2);
		// Flipping the sprite horizontally swaps r and l, so the letter still matches the side
		// that is shown; u and d stay the same.
		if (i_random == 0)
		{
			if (s_skins_rlud == "r")
			{
				s_skins_rlud = "l";
			}
			else if (s_skins_rlud == "l")
			{
				s_skins_rlud = "r";
			}
			sp_skins.flipX = true;
		}
		////////////////////////


		v_stages();


	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		// Only the object named "z" calls v_taps with -1. When the eye is still at stage 0, that
		// object also plays the wake-up sound and renames the eye to "1".
		if (collision.gameObject.name == "z")
		{
			its_controller.instance.v_taps(-1);

			if (i_stage == 0)
			{
				music_manager.instance.v_play("m_i_wake_up", false, 10);
				gameObject.name = "1";
			}
		}

		// Whatever entered is hidden, so each object counts as one hit and raises the stage by
		// one.
		collision.gameObject.SetActive(false);
		i_stage += 1;
		// The fifth hit moves the stage past 4. The body collider is turned off, and the stage is
		// set to -10.
		if (i_stage > 4)
		{
			i_stage = -10;
			bodyCollider.enabled = false;


			string s_rlud = "";
			List<float> f_list_trz = new List<float>();

			// The firing order begins on the side the hit came from. Each letter keeps the same
			// angle: r is -90, l is 90, u is 0 and d is 180. For example, "udlr" pairs u with 0
			// and r with -90. If the hitter is within 0.1 on both axes, both values stay empty, so
			// the coroutine fires nothing and only destroys the object.
			if (collision.gameObject.name == "z")
			{
				s_rlud = "rlud";
				f_list_trz = new List<float> { -90f, 90f, 0f, 180 };
			}
			else if (collision.transform.position.x >= transform.position.x + 0.1f)
			{
				s_rlud = "rlud";
				f_list_trz = new List<float> { -90f, 90f, 0f, 180 };
			}
			else if (collision.transform.position.x <= transform.position.x - 0.1f)
			{
				s_rlud = "lrud";
				f_list_trz = new List<float> { 90f, -90f, 0f, 180 };
			}
			else if (collision.transform.position.y >= transform.position.y + 0.1f)
			{
				s_rlud = "udlr";
				f_list_trz = new List<float> { 0f, 180, 90f, -90 };
			}
			else if (collision.transform.position.y <= transform.position.y - 0.1f)
			{
				s_rlud = "dulr";
				f_list_trz = new List<float> { 180f, 0f, 90f, -90f };
			}


			StartCoroutine(iEnum_bullets(s_rlud, f_list_trz));
		}
		else
		{
			v_stages();
		}
	}

	IEnumerator iEnum_bullets(string _s_rlud, List<float> _f_list_trz)
	{
		// With four letters, the bullets come out 0.1 seconds apart, and the object is destroyed
		// about 0.4 seconds after the hit.
		for (int x = 0; x < _s_rlud.Length; x++)
		{
			v_bullets(_s_rlud[x].ToString(), _f_list_trz[x]);
			yield return new WaitForSeconds(0.1f);
		}

		Destroy(gameObject);
	}

	void v_bullets(string _s_rlud, float _f_trz)
	{
		// The splash appears 0.35 units past the sub-eye in the firing direction. The bullet
		// spawns on the sub-eye, rotated about z by the given angle, and then the sub-eye is
		// hidden.
		GameObject g = v_return_g_i_rlud(_s_rlud);
		Vector3 v3 = g.transform.position;
		if (_s_rlud == "r")
		{
			v3.x += 0.35f;
		}
		else if (_s_rlud == "l")
		{
			v3.x -= 0.35f;
		}
		else if (_s_rlud == "u")
		{
			v3.y += 0.35f;
		}
		else if (_s_rlud == "d")
		{
			v3.y -= 0.35f;
		}

		music_manager.instance.v_play("m_splash", false, 10);
		Instantiate(its_controller.instance.g_splash, v3, Quaternion.identity);
		Instantiate(its_controller.instance.g_bullet, g.transform.position, Quaternion.Euler(0f, 0f, _f_trz));
		g.SetActive(false);
	}

	GameObject v_return_g_i_rlud(string _s_rlud)
	{
		int i = 0;
		// Only the i_position values 411, 421, 431 and 441 change the mapping, and v_stages sets
		// these at stage 4. Any other value, or an unknown letter, returns index 0. For example,
		// at 431 "u" maps to index 0 and "r" to index 2.
		if (anim.GetInteger("i_position") == 411)
		{
			if (_s_rlud == "r")
			{
				i = 0;
			}
			else if (_s_rlud == "l")
			{
				i = 1;
			}
			else if (_s_rlud == "u")
			{
				i = 2;
			}
			else if (_s_rlud == "d")
			{
				i = 3;
			}
		}
		else if (anim.GetInteger("i_position") == 421)
		{
			if (_s_rlud == "r")
			{
				i = 1;
			}
			else if (_s_rlud == "l")
			{
				i = 0;
			}
			else if (_s_rlud == "u")
			{
				i = 2;
			}
			else if (_s_rlud == "d")
			{
				i = 3;
			}
		}
		else if (anim.GetInteger("i_position") == 431)
		{
			if (_s_rlud == "r")
			{
				i = 2;
			}
			else if (_s_rlud == "l")
			{
				i = 1;
			}
			else if (_s_rlud == "u")
			{
				i = 0;
			}
			else if (_s_rlud == "d")
			{
				i = 3;
			}
		}
		else if (anim.GetInteger("i_position") == 441)
		{
			if (_s_rlud == "r")
			{
				i = 2;
			}
			else if (_s_rlud == "l")
			{
				i = 1;
			}
			else if (_s_rlud == "u")
			{
				i = 3;
			}
			else if (_s_rlud == "d")
			{
				i = 0;
			}
		}

		return anim_list_i[i].gameObject;
	}

	public void v_stages()
	{
		sleepIcon.SetActive(false);
		// The sound is turned on only when the setting reads 0: always on level 0, otherwise on a
		// 1-in-3 roll. A failed roll leaves the AudioSource as it was.
		if (PlayerPrefs.GetInt("pp_settings_sounds") == 0)
		{
			if (PlayerPrefs.GetInt("pp_lvls_current") == 0)
			{
				sleepIcon.GetComponent<AudioSource>().enabled = true;
			}
			else if (UnityEngine.Random.Range(0, 3) == 0)
			{
				sleepIcon.GetComponent<AudioSource>().enabled = true;
			}
		}
		else
		{
			sleepIcon.GetComponent<AudioSource>().enabled = false;
		}

		// Restores the cornea scale and the idle sprite that an earlier stage may have changed,
		// before the stage branch runs.
		t_i_0_cornea_movement.localScale = new Vector3(1f, 1f, 1f);

		for (int z = 0; z < sr_list_i_cornea.Count; z++)
		{
			sr_list_i_cornea[z].sprite = sp_list_i_cornea_idle_angry[0];
		}

		List<string> s_list = new List<string>();
		if (i_stage == 0)
		{
			s_list = new List<string> { "i_0mrlud" };
			anim_list_i[0].gameObject.SetActive(true);
			anim_list_i[1].gameObject.SetActive(false);
			anim_list_i[2].gameObject.SetActive(false);
			anim_list_i[3].gameObject.SetActive(false);

			anim_i_cornea_movement.SetBool("its_center", true);
			anim_i_cornea_movement.SetBool("its_moveable", false);


			sleepIcon.SetActive(true);
			// The sleeping eye has its cornea squashed to 30% height and held in the centre.
			t_i_0_cornea_movement.localScale = new Vector3(1f, .3f, 1f);
		}
		else if (i_stage == 1)
		{
			s_list = new List<string> { "i_1mrlud" };
			anim_list_i[0].gameObject.SetActive(true);
			anim_list_i[1].gameObject.SetActive(false);
			anim_list_i[2].gameObject.SetActive(false);
			anim_list_i[3].gameObject.SetActive(false);

			anim_i_cornea_movement.SetBool("its_center", false);
			anim_i_cornea_movement.SetBool("its_moveable", true);
		}
		else if (i_stage == 2)
		{
			// The skin letter limits the choices, and "m" allows every direction.
			if (s_skins_rlud == "m")
			{
				s_list = new List<string> { "i_2r1", "i_2l1", "i_2u1", "i_2d1" };
			}
			else if (s_skins_rlud == "r")
			{
				s_list = new List<string> { "i_2r1", "i_2u1" };
			}
			else if (s_skins_rlud == "l")
			{
				s_list = new List<string> { "i_2l1", "i_2u1" };
			}
			else if (s_skins_rlud == "u")
			{
				s_list = new List<string> { "i_2l1", "i_2r1", "i_2u1" };
			}
			else if (s_skins_rlud == "d")
			{
				s_list = new List<string> { "i_2d1" };
			}
			anim_list_i[0].gameObject.SetActive(true);
			anim_list_i[1].gameObject.SetActive(true);
			anim_list_i[2].gameObject.SetActive(false);
			anim_list_i[3].gameObject.SetActive(false);

			anim_i_cornea_movement.SetBool("its_center", false);
			anim_i_cornea_movement.SetBool("its_moveable", true);
		}
		else if (i_stage == 3)
		{
			if (s_skins_rlud == "m")
			{
				s_list = new List<string> { "i_3r1", "i_3r2", "i_3r3", "i_3l1", "i_3l2", "i_3l3", "i_3u1", "i_3u2", "i_3d1", "i_3d2", "i_3mud", "i_3mrl" };
			}
			else if (s_skins_rlud == "r")
			{
				s_list = new List<string> { "i_3r1", "i_3r2", "i_3r3", "i_3u1", "i_3u2", "i_3mrl" };
			}
			else if (s_skins_rlud == "l")
			{
				s_list = new List<string> { "i_3l1", "i_3l2", "i_3l3", "i_3u1", "i_3u2", "i_3mrl" };
			}
			else if (s_skins_rlud == "u")
			{
				s_list = new List<string> { "i_3u1", "i_3u2", "i_3mud", "i_3r1", "i_3l1" };
			}
			else if (s_skins_rlud == "d")
			{
				s_list = new List<string> { "i_3d1", "i_3d2", "i_3mud", "i_3r1", "i_3r2", "i_3l1", "i_3l2" };
			}
			anim_list_i[0].gameObject.SetActive(true);
			anim_list_i[1].gameObject.SetActive(true);
			anim_list_i[2].gameObject.SetActive(true);
			anim_list_i[3].gameObject.SetActive(false);

			anim_i_cornea_movement.SetBool("its_center", false);
			anim_i_cornea_movement.SetBool("its_moveable", true);
		}
		else // i_stage == 4
		{
			if (s_skins_rlud == "m")
			{
				s_list = new List<string> { "i_4r1", "i_4l1", "i_4u1", "i_4d1" };
			}
			else if (s_skins_rlud == "r")
			{
				s_list = new List<string> { "i_4r1", "i_4u1" };
			}
			else if (s_skins_rlud == "l")
			{
				s_list = new List<string> { "i_4l1", "i_4u1" };
			}
			else if (s_skins_rlud == "u")
			{
				s_list = new List<string> { "i_4u1" };
			}
			else if (s_skins_rlud == "d")
			{
				s_list = new List<string> { "i_4d1" };
			}
			anim_list_i[0].gameObject.SetActive(true);
			anim_list_i[1].gameObject.SetActive(true);
			anim_list_i[2].gameObject.SetActive(true);
			anim_list_i[3].gameObject.SetActive(true);

			// Uses the cornea count to index anim_list_i, so anim_list_i needs at least as many
			// entries as sr_list_i_cornea.
			for (int z = 0; z < sr_list_i_cornea.Count; z++)
			{
				sr_list_i_cornea[z].sprite = sp_list_i_cornea_idle_angry[1];
				anim_list_i[z].SetBool("its_shake", true);
			}
		}

		// Set Time - frame - speed //
		for (int y = 0; y < 4; y++)
		{
			// Only active sub-eyes get these values: an integer scale from 1 to 4 (the maximum is
			// excluded) and a speed from 0.3 to 2.
			if (anim_list_i[y].gameObject.activeInHierarchy)
			{
				anim_list_i[y].SetBool("its_tf", true);
				anim_list_i[y].SetInteger("i_stage", i_stage);
				anim_list_i[y].SetInteger("i_scale", UnityEngine.Random.Range(1, 5));
				anim_list_i[y].SetFloat("f_speed", UnityEngine.Random.Range(0.3f, 2f));
			}
		}


		// Random Position //
		int i_rand = UnityEngine.Random.Range(0, s_list.Count);
		string s_position = s_list[i_rand][2].ToString();
		string s_rlud = s_list[i_rand][3].ToString();
		if (s_rlud == "m")
		{
			s_position += "0";
			if (s_list[i_rand][4] == 'r')
			{
				s_position += "12";
			}
			else if (s_list[i_rand][4] == 'u')
			{
				s_position += "34";
			}
		}
		else if (s_rlud == "r")
		{
			s_position += "1";
			s_position += s_list[i_rand][4].ToString();
		}
		else if (s_rlud == "l")
		{
			s_position += "2";
			s_position += s_list[i_rand][4].ToString();
		}
		else if (s_rlud == "u")
		{
			s_position += "3";
			s_position += s_list[i_rand][4].ToString();
		}
		else if (s_rlud == "d")
		{
			s_position += "4";
			s_position += s_list[i_rand][4].ToString();
		}
		anim.SetInteger("i_position", int.Parse(s_position));



		// Sub Child Cornea Animation
		if (i_stage >= 4)
		{
			string _letter = "rlud";
			for (int x = 0; x < 4; x++)
			{
				GameObject g = v_return_g_i_rlud(_letter[x].ToString());
				Animator anim_cornea = g.transform.Find("i_cornea_movement").GetComponent<Animator>();
				anim_cornea.SetBool("its_center", false);
				anim_cornea.SetBool("its_moveable", false);
				anim_cornea.SetInteger("i_anim", x + 1);
			}
		}
	}
}
