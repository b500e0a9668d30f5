/*
 * Credits label that adds a shadow after the base sets each item.
 */
using UnityEngine;

public class MSCreditShadowedLabel : CreditsScrollingLabel
{
	public override void SetItem(string Text, CreditsItemDesc Desc)
	{
		base.SetItem(Text, Desc);
		Label.effectStyle = UILabel.Effect.Shadow;
	}
}
