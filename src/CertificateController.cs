using UnityEngine;

// the certificate that can be posted to Facebook; while it is posted the game leaves for the Facebook app
public class CertificateController : MonoBehaviour {

	public static bool postingToFacebook;
}
