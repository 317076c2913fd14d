/*
 * Drives an in-game terminal whose dropdowns change the scene in two stages, selected by
 * GameManager's First and Second flags. EvaluateDropdownInput sends input to First or to Second.
 * First maps one dropdown to ship and Nessie actions. Second maps two dropdowns to an EventTypes
 * pair and passes it to Send. Send switches effects on or off: camera rotation, the tickle plane,
 * windmill and kraken animations, and WindTickle targets. Most switches keep a bool so their
 * trigger fires only on a real state change. Repeating the last choice is ignored, and a handled
 * choice asks the animator to hide the terminal.
 */
using UnityEngine;
using UnityEngine.UI;

public class TerminalManager : Singleton.Singleton<TerminalManager>
{
	[SerializeField] private GameObject termGameObject;
	[SerializeField] private Animator animator;
	[SerializeField] private GameObject termButton;

	[Header("First")]
	[SerializeField] private Dropdown dropdown;

	[Header("Second")]
	[SerializeField] private Dropdown firstDropdown;
	[SerializeField] private Dropdown secondDropdown;

	/// <summary>
	/// A value of -1 means no choice has been recorded yet; otherwise these hold dropdown indexes.
	/// </summary>
	private int lastChoice = -1;
	private int lastFirstChoice = -1;
	private int lastSecondChoice = -1;

	private bool extraSubtitleShown;


	public bool approtate;
	public Animator camera;

	public GameObject tickleplane;
	public bool tickling;

	/// <summary>
	/// Starts true, so the first WindEnableRotate returns without a trigger and the first
	/// WindDisableRotate sends StopRotate.
	/// </summary>
	private bool windrotate = true;
	private bool windtickle;
	[SerializeField] private Animator windAnimator;

	[SerializeField] private WindTickle tick;
	[SerializeField] private WindTickle tick2;

	private bool windquit;

	private bool krakenrotating;

	[SerializeField] private Animator krAnimator;

	[SerializeField] private WindTickle krakktickle;
	[SerializeField] private WindTickle krakktickle2;
	[SerializeField] private WindTickle krakktickle3;
	[SerializeField] private WindTickle krakktickle4;

	private bool krakticklish;

	public void ShowActivateTerminalButton()
	{
		termButton.SetActive(true);
	}

	public void HideActivateTerminalButton()
	{
		termButton.SetActive(false);
	}

	/// <summary>
	/// Only sets the TerminalAppear trigger, and only while termGameObject is inactive; nothing
	/// here activates the object itself.
	/// </summary>
	public void Enable()
	{
		if (!termGameObject.activeSelf)
		{
			animator.SetTrigger("TerminalAppear");
		}
	}

	public void Toggle()
	{
		if (termGameObject.activeSelf)
		{ 
			Disable();
		}
		else
		{ 
			Enable();
		}
	}

	public void Disable()
	{
		if (termGameObject.activeSelf)
		{
			animator.SetTrigger("TerminalDisappear");
		}
	}

	/// <summary>
	/// If both First and Second are true, only First runs.
	/// </summary>
	public void EvaluateDropdownInput()
	{
		if (GameManager.Instance.First)
		{
			First();
		}
		else if (GameManager.Instance.Second)
		{
			Second();
		}
	}

	/// <summary>
	/// Returns false only when a previous choice exists and equals value; e.g. lastChoice 2 and
	/// value 2 give false, while lastChoice -1 always gives true.
	/// </summary>
	private bool IsNewChoice(int value)
	{
		if (lastChoice == -1) return true; // nothing chosen yet
		return value != lastChoice;
	}

	private void First()
	{
		if (IsNewChoice(dropdown.value))
		{
			lastChoice = dropdown.value;
			switch (dropdown.value)
			{
				case 0:
					UnsinkShip();
					SetNessieLoseHead();
					Debug.Log("Losing head...");
					break;
				case 1:
					UnsinkShip();
					Subtitles.Instance.DisplayTextFirst("Sailing beyond the sunset...");
					// The extra subtitle appears only the first time option 1 is picked.
					if(!extraSubtitleShown)
					{ 
						Subtitles.Instance.DisplayTextFirst("That looks... kinda alright? Maybe better try again...");
						extraSubtitleShown = true;
					}

					SetNessieRotate();
					Debug.Log("Rotate Ness...");
					ResetNessieLoseHead();
					break;
				case 2:
					ResetNessieLoseHead();
					ResetNessieRotate();
					SinkShip();
					Debug.Log("Sink ship...");
					break;
				// Resets Nessie and the ship, hides the activate button and clears
				// GameManager.First, which ends the first stage.
				case 3:
					ResetNessieRotate();
					Debug.Log("Loading cannon...");
					UnsinkShip();
					ResetNessieLoseHead();
					HideActivateTerminalButton();
					Disable();
					GameManager.Instance.First = false;  
					break;
				default:
					break;
			}
			// Runs for every new choice, including indexes outside 0 to 3 that the switch ignores.
			Disable();
		}
		else
		{
			Debug.Log("Already logged in!");
		}
	}

	private void SetNessieLoseHead()
	{
		
		Nessie.Instance.LoseHead();
	}

	private void ResetNessieLoseHead()
	{
		Nessie.Instance.GetHead();
	}

	private void SetNessieRotate()
	{
		Nessie.Instance.SetRotate();
	}

	private void ResetNessieRotate()
	{
		Nessie.Instance.UndoRotate();
	}

	private void SinkShip()
	{
		Ship.Instance.Sink();
	}

	private void UnsinkShip()
	{
		Ship.Instance.Unsink();
	}

	private void ShipLoadCannon()
	{

	}

	/// <summary>
	/// The pair counts as new if either last value is unset or either half differs; e.g. last (0,2)
	/// and now (0,1) is new.
	/// </summary>
	private bool IsNewChoicePair(int first, int second)
	{
		if (lastFirstChoice == -1 || lastSecondChoice == -1) return true; // nothing chosen yet
		return !(first == lastFirstChoice && second == lastSecondChoice);
	}

	private void Second()
	{
		if (IsNewChoicePair(firstDropdown.value, secondDropdown.value))
		{
			// Recorded before Send, so the pair counts as used even if Send rejects it.
			lastFirstChoice = firstDropdown.value;
			lastSecondChoice = secondDropdown.value;

			// None remains when a dropdown index is outside 0 to 2, and Send then only logs and
			// returns.
			EventTypes first = EventTypes.None;
			EventTypes second = EventTypes.None;

			switch (firstDropdown.value)
			{
				case 0:
					first = EventTypes.Windmills;
					Debug.Log("Chose windmills");
					break;
				case 1:
					first = EventTypes.App;
					Debug.Log("Chose app");
					break;
				case 2:
					first = EventTypes.Kraken;
					Debug.Log("Chose kraken");
					break;
				default:
					break;
			}

			switch (secondDropdown.value)
			{
				case 0:
					second = EventTypes.Rotate;
					Debug.Log("rotate");
					break;
				case 1:
					second = EventTypes.Quit;
					Debug.Log("quit");
					break;
				case 2:
					second = EventTypes.Tickle;
					Debug.Log("tickle");
					break;
				default:
					break;
			}

			Send(first, second);
			Disable();
		}
		else
		{
			Debug.Log("Already logged in!");
		}
	}

	/// <summary>
	/// Each branch switches off the effects its pair does not want and switches on its own. Apart
	/// from DisableKrakken, the helpers check their flag first, so turning off an effect that is
	/// already off sends no trigger.
	/// </summary>
	public void Send(EventTypes first, EventTypes second)
	{
		if(first == EventTypes.None || second == EventTypes.None)
		{ 
			Debug.Log("None event type found. this should not happen");
			return;
		}

		if(first == EventTypes.App && second == EventTypes.Rotate)
		{
			StartAppRotate();
			DisableTickle();
			WindDisableRotate();
			WindDisableTickle();
			DisableKrakken();
			DisableWindQuit();
			DisableKrakkenTicklish();
		} 
		else if (first == EventTypes.App && second == EventTypes.Tickle)
		{
			StopAppRotate();
			EnableTickle();
			WindDisableRotate();
			WindDisableTickle();
			DisableWindQuit();
			DisableKrakken();
			DisableKrakkenTicklish();
		}
		else if (first == EventTypes.App && second == EventTypes.Quit)
		{
			// Ends the player with exit code 1 and leaves the other effects untouched; in the
			// Unity editor this call does nothing.
			Application.Quit(1);
		}
		else if (first == EventTypes.Windmills && second == EventTypes.Rotate)
		{
			// Disabling before enabling restarts the rotation: if windrotate was true, StopRotate
			// and then Rotate are sent; if false, only Rotate is sent.
			WindDisableRotate();
			StopAppRotate();
			DisableTickle();
			WindEnableRotate();
			WindDisableTickle();
			DisableWindQuit();
			DisableKrakken();
			DisableKrakkenTicklish();
		}
		else if (first == EventTypes.Windmills && second == EventTypes.Tickle)
		{
			StopAppRotate();
			DisableTickle();
			WindDisableRotate();
			WindEnableTickle();
			DisableWindQuit();
			DisableKrakken();
			DisableKrakkenTicklish();
		}
		else if (first == EventTypes.Windmills && second == EventTypes.Quit)
		{
			// This branch leaves the windrotate flag unchanged, because WindDisableRotate is not
			// called.
			StopAppRotate();
			DisableTickle();
			WindDisableTickle();
			EnableWindQuit();
			DisableKrakken();
			DisableKrakkenTicklish();
		}
		else if(first == EventTypes.Kraken && second == EventTypes.Rotate)
		{
			StopAppRotate();
			DisableTickle();
			WindDisableRotate();
			WindDisableTickle();
			// Leaves the kraken ticklish targets off and hides the windmills through
			// EnableWindQuit.
			KrakenRotate();
			DisableKrakkenTicklish();
			EnableWindQuit();
		}
		else if (first == EventTypes.Kraken && second == EventTypes.Tickle)
		{
			StopAppRotate();
			DisableTickle();
			WindDisableRotate();
			WindDisableTickle();
			EnableKrakkenTicklish();
			EnableWindQuit();
			// Clears GameManager.Second, so EvaluateDropdownInput does nothing afterwards unless
			// First is set.
			GameManager.Instance.Second = false;
		}
		else if (first == EventTypes.Kraken && second == EventTypes.Quit)
		{
			StopAppRotate();
			DisableTickle();
			WindDisableRotate();
			WindDisableTickle();
			DisableKrakken();
			DisableKrakkenTicklish();
			EnableWindQuit();
			// Sends Disappear even when windquit was already true, in which case EnableWindQuit
			// sent nothing.
			windAnimator.SetTrigger("Disappear");
		}
	}

	/// <summary>
	/// The approtate flag makes repeated calls no-ops, so Start is sent only on a change from false
	/// to true.
	/// </summary>
	public void StartAppRotate()
	{
		if (approtate) return;
		approtate = true;
		camera.SetTrigger("Start");
	}

	public void StopAppRotate()
	{
		if (!approtate) return;
		approtate = false;
		camera.SetTrigger("Stop");
	}

	public void EnableTickle()
	{
		if (tickling) return;
		tickling = true;
		tickleplane.SetActive(true);
	}

	public void DisableTickle()
	{
		if (!tickling) return;
		tickling = false;
		tickleplane.SetActive(false);
	}

	public void WindEnableRotate()
	{
		if(windrotate) return;
		windrotate = true;
		windAnimator.SetTrigger("Rotate");
	}

	public void WindDisableRotate()
	{
		if(!windrotate) return;
		windrotate = false;
		windAnimator.SetTrigger("StopRotate");
	}
	
	public void WindEnableTickle()
	{
		if (windtickle) return;
		windtickle = true;
		tick.Enable();
		tick2.Enable();

	}

	public void WindDisableTickle()
	{
		if(!windtickle) return;
		windtickle = false;
		tick.Disable();
		tick2.Disable();
	}

	public void EnableWindQuit()
	{
		if(windquit) return;
		windquit = true;
		windAnimator.SetTrigger("Disappear");
	}

	/// <summary>
	/// Sends StopRotate, the same trigger WindDisableRotate uses, not a separate reappear trigger.
	/// </summary>
	public void DisableWindQuit()
	{
		if(!windquit) return;
		windquit = false;
		windAnimator.SetTrigger("StopRotate");
	}

	/// <summary>
	/// Unlike DisableWindQuit, this has no flag check, so StopRotate is sent even when windquit was
	/// already false.
	/// </summary>
	public void DisableWindQuitNvm()
	{
		windquit = false;
		windAnimator.SetTrigger("StopRotate");
	}

	public void KrakenRotate()
	{
		if (krakenrotating) return;
		krakenrotating = true;
		krAnimator.SetTrigger("Rotate");

	}

	public void KrakenDisableRotate()
	{
		if(!krakenrotating) return;
		krakenrotating = false;
		krAnimator.SetTrigger("Disappear");
	}

	/// <summary>
	/// With no flag check, every call sends Disappeared. It also clears krakenrotating, so a later
	/// KrakenRotate sends Rotate again.
	/// </summary>
	public void DisableKrakken()
	{
		krakenrotating = false;
		krAnimator.SetTrigger("Disappeared");
	}

	/// <summary>
	/// Makes the kraken appear and arms all four of its WindTickle targets together.
	/// </summary>
	public void EnableKrakkenTicklish()
	{
		if(krakticklish) return;
		krakticklish = true;	
		krAnimator.SetTrigger("Appear");		
		krakktickle.Enable();
		krakktickle2.Enable();
		krakktickle3.Enable();
		krakktickle4.Enable();
	}

	/// <summary>
	/// Only disarms the four targets; no animator trigger is sent here.
	/// </summary>
	public void DisableKrakkenTicklish()
	{
		if(!krakticklish) return;
		krakticklish = false;
		krakktickle2.Disable();
		krakktickle.Disable();
		krakktickle3.Disable();
		krakktickle4.Disable();
	}
}
