/*
 * Extends UIInput with an underline tween that plays forward on focus and back on blur, a prompt
 * label, and caret size overrides applied once. Losing focus is held back while the touch moves
 * onto the autocomplete box, unless forcedPress is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaterialInput : UIInput
{
	[SerializeField] int caretHeight;
	[SerializeField] int caretWidth;

	[SerializeField] UITweener underlineTween;
    [SerializeField] UILabel promptLabel;
    [SerializeField] AutoCompleteBox autoCompleteBox;

	[HideInInspector] public bool forcedPress = false;
	[HideInInspector] public List<EventDelegate> onSelect;
	[HideInInspector] public List<EventDelegate> onDeselect;

	bool caretDimensionsSet;

    /// <summary>
    /// Resets the prompt label.
    /// </summary>
    public void ResetPromptLabel()
    {
        if (promptLabel != null)
        {
            // The prompt is visible only when the field is unfocused and empty. isSelected must
            // already be updated, which is why OnSelect calls the base first.
            promptLabel.gameObject.SetActive(!isSelected && string.IsNullOrEmpty(this.value));
        }
    }

	protected override void OnSelect(bool selected)
	{
		if (selected)
		{
			base.OnSelect(true);
			EventDelegate.Execute(onSelect);
			underlineTween.Play(selected);
            this.ResetPromptLabel();
		}
		else
		{
            GameObject newSelected = UICamera.currentTouch.current as GameObject;

            // Deselection goes ahead when there is no autocomplete box, when forcedPress is set,
            // or when the new target is neither the box nor its child. Otherwise the field stays
            // selected.
            if (autoCompleteBox == null || this.forcedPress || (newSelected != autoCompleteBox.gameObject && !autoCompleteBox.IsChild(newSelected)))
            {
                base.OnSelect(false);
                EventDelegate.Execute(onDeselect);
                underlineTween.Play(selected);
                this.ResetPromptLabel();
                // Cleared so that a forced deselect applies to a single call only.
                this.forcedPress = false;
            }
		}
	}

	protected override void Update()
	{
		base.Update();
		// Checked every frame until the caret exists. A value of zero or less keeps the caret's
		// own size.
		if (!caretDimensionsSet && caret != null)
		{
			if (caretHeight > 0)
			{
				caret.height = caretHeight;
			}
			if (caretWidth > 0)
			{
				caret.width = caretWidth;
			}
			caretDimensionsSet = true;
		}
	}
}
