/*
 * Opens a share link made of a service's address prefix and the localized "ShareLine" text,
 * percent-escaped, through Application.OpenURL.
 */
using UnityEngine;
using System;

// Shares the invitation text (loca "ShareLine") through each service's share address.
public static class InvitationSender {
	public static void InviteEmail() {
		Share("mailto:?body=");
	}
	
	public static void InviteSMS() {
		Share("sms:?body=");
	}
	
	public static void InviteFacebook() {
		Share("https://www.facebook.com/sharer/sharer.php?u=");
	}
	
	public static void InviteGooglePlus() {
		Share("https://plus.google.com/share?url=");
	}
	
	public static void InviteTwitter() {
		Share("https://twitter.com/intent/tweet?text=");
	}
	
	private static void Share(string strShareAddress) {
		// EscapeDataString keeps spaces, ampersands and line breaks in the text from cutting off
		// the query parameter that the prefix opens.
		Application.OpenURL(strShareAddress + Uri.EscapeDataString(HelperFunctions.GetLocalization().GetLocalized("ShareLine")));
	}
}
