using UnityEngine;

/// <summary>
/// A dialog with a title, a message and one or two buttons, AlertOK and AlertCancel; it shows once ShowAlert is
/// called and keeps the button tapped.
/// </summary>
public class SmartAlert : MonoBehaviour
{
	public enum State
	{
		OK,
		Cancel
	}

	private State? response;
	private bool destroyOnResponse;

	public static SmartAlert CreateAlertDialog(string title, string message, string okButton)
	{
		return CreateAlertDialog(title, message, okButton, null);
	}

	public static SmartAlert CreateAlertDialog(string title, string message, string okButton, string cancelButton)
	{
		GameObject dialog = new GameObject("Alert");
		dialog.SetActive(false);
		SmartAlert alert = dialog.AddComponent<SmartAlert>();
		alert.AddPart("AlertTitle", title, null);
		alert.AddPart("AlertMessage", message, null);
		alert.AddPart("AlertOK", okButton, State.OK);
		if (cancelButton != null)
		{
			alert.AddPart("AlertCancel", cancelButton, State.Cancel);
		}
		return alert;
	}

	private void AddPart(string partName, string text, State? state)
	{
		GameObject part = new GameObject(partName);
		part.transform.parent = transform;
		part.AddComponent<UILabel>().text = text;
		if (state.HasValue)
		{
			part.AddComponent<Collider>();
			Button button = part.AddComponent<Button>();
			button.alert = this;
			button.state = state.Value;
		}
	}

	public void ShowAlert()
	{
		gameObject.SetActive(true);
	}

	public bool HasResponse()
	{
		return response.HasValue;
	}

	public State GetResponseAndDie()
	{
		Destroy(gameObject);
		return response.Value;
	}

	/// <summary>
	/// An alert that only informs: it shows at once and goes when tapped.
	/// </summary>
	public static void ShowAndForget(string title, string message, string okButton)
	{
		SmartAlert alert = CreateAlertDialog(title, message, okButton);
		alert.destroyOnResponse = true;
		alert.ShowAlert();
	}

	public class Button : MonoBehaviour
	{
		public SmartAlert alert;
		public State state;

		private void OnClick()
		{
			alert.response = state;
			alert.gameObject.SetActive(false);
			if (alert.destroyOnResponse)
			{
				Destroy(alert.gameObject);
			}
		}
	}
}
