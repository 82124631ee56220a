/*
 * Holds one static flag, readable from anywhere without an instance.
 */
using UnityEngine;

public class CertificateController : MonoBehaviour {

	public static bool postingToFacebook;
}
