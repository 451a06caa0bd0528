/*
 * Holds the partner and media ids that subclasses pass when registering spots.
 */
using UnityEngine;

public class imobileBase : MonoBehaviour
{
	protected const string partnerId = "YOUR_PARTNER_ID";
	protected const string mediaId = "YOUR_MEDIA_ID";
}
