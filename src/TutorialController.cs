/*
 * Steps the player through tutorial pages in a popup, each with a message, an optional arrow, an
 * optional icon group and an optional highlighted object. Show builds the list and displays the
 * first step. Each OnClick closes the current step and advances, then either shows the next step
 * or, after the last one, completes the mission, hides the tutorial and resumes play.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour {

	public Text message;
	public RectTransform arrow;
	public RectTransform whale_menu;
	public RectTransform upgrages;
	public RectTransform window;
	public Button clicker;
	public RectTransform popup;

	[Header("pos: x, pos: y, rt: z")]
	public Vector3[] arrow_values;
	public Vector2[] popup_positions;

	public GameObject[] icons;

	List<TutorialStep> steps;

	/// <summary>
	/// Index of the step on screen; only OnClick advances it.
	/// </summary>
	private int step = 0;

	string[] messages = new string[]
	{
		"Tap map to open it. Tap quest button to see current objectives. Tap your avatar to open characteristics menu",
		
	};
	
	/// <summary>
	/// Only one parent and sibling index are saved at a time, so a step's object must be restored
	/// before the next ShowStep overwrites them. OnClick's order, closing before advancing, keeps
	/// that.
	/// </summary>
	private Transform previous_parent;
	private int previous_sibling_index;

	void InitSteps()
	{
		steps = new List<TutorialStep>
		{
			new TutorialStep
			{
					message = messages[0],
					show_arrow = false
			}
			
		};
	}

	public void Show()
	{
		InitSteps();
		gameObject.SetActive(true);
		ShowStep();

	}

	public void OnClick()
	{
		ClosePreviousStep();
		step++;
		// ClosePreviousStep runs before the increment, so it closes the step being left. With the
		// single step here, the first click makes step 1, which equals Count, and ends the
		// tutorial.
		if(step == steps.Count)
		{
	    	MainConroller.Instance.task_controller.CompleteMission();
	
			gameObject.SetActive(false);
			window.gameObject.SetActive(false);
			MainConroller.Instance.Play(true);
			return;
		}

		ShowStep();
	}

	void Update () {

	}
	
	void ShowStep()
	{
		TutorialStep t = steps[step];

		message.text = t.message;
		popup.anchoredPosition = t.popup_position;

		arrow.gameObject.SetActive(t.show_arrow);
		if(t.show_arrow)
		{
			arrow.anchoredPosition = t.ArrowPosition;
			arrow.eulerAngles = t.ArrowRotation;
		}
		if(t.icons_parent != null)
		{
			t.icons_parent.SetActive(true);
		}

		if (t.refered_object != null)
		{
			previous_parent = t.refered_object.parent;
			previous_sibling_index = t.refered_object.GetSiblingIndex();
			// SetParent keeps the world position by default, so the object stays in place on
			// screen but becomes a child of the tutorial and is no longer covered by its overlay.
			t.refered_object.SetParent(transform);

			// The referenced object must carry a Button. Its click then advances the tutorial in
			// place of the disabled clicker.
			Button b = t.refered_object.GetComponent<Button>();
			b.onClick.AddListener(OnClick);
            clicker.enabled = false;
        }
	}

	void ClosePreviousStep()
	{
		TutorialStep t = steps[step];

		if (t.icons_parent != null)
		{
			t.icons_parent.SetActive(false);
		}


		if (t.refered_object != null)
		{
			t.refered_object.SetParent(previous_parent);
			t.refered_object.SetSiblingIndex(previous_sibling_index);

			Button b = t.refered_object.GetComponent<Button>();
			b.onClick.RemoveListener(OnClick);
            clicker.enabled = true;
        }
	}
	
	class TutorialStep
	{
		public RectTransform refered_object;
		public string message = string.Empty;
		/// <summary>
		/// x and y are the arrow's anchored position and z its rotation about Z, split out by
		/// ArrowPosition and ArrowRotation.
		/// </summary>
		public Vector3 arrow_value = new Vector3();
		public Vector2 popup_position;
		public GameObject icons_parent;
		public bool show_arrow = true;

		public Vector2 ArrowPosition
		{
			get
			{
				return new Vector2(arrow_value.x, arrow_value.y);
			}
		}

		public Vector3 ArrowRotation
		{
			get
			{
				return new Vector3(0, 0, arrow_value.z);
			}
		}
	}
}
