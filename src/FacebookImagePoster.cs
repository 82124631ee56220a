/*
 * Posts either a text message or a PNG image with caption to Facebook through the Prime31 plugin
 * and reports the outcome once through a FacebookCallbackMessage callback. A lazily found or
 * created singleton initialises the plugin in Awake. PostMessage and PostImage start the same
 * coroutine, which checks an existing session with the server, falls back to a login asking for
 * publish permission, and posts only when logged in. Each wait is a flag polled once per frame and
 * cleared by a plugin callback or event.
 */
using UnityEngine;
using System.Collections;
using Prime31;

public struct FacebookCallbackMessage
{
	public bool success;
	public string message;

	public FacebookCallbackMessage( bool _success, string _message )
	{
		success = _success;
		message = _message;
	}
}

public class FacebookImagePoster : MonoBehaviour
{
	
	private static FacebookImagePoster _instance;
	/// <summary>
	/// Returns a scene instance if one exists, otherwise creates a new GameObject carrying this
	/// component.
	/// </summary>
	public static FacebookImagePoster instance
	{
		get
		{
			if( _instance == null )
			{
		     	_instance = FindObjectOfType<FacebookImagePoster>();
				if( _instance == null )
				{
					_instance = new GameObject("FacebookImagePoster").AddComponent<FacebookImagePoster>();
				}
			}
		    
		    return _instance;
		}
	}
	
	void Awake()
	{
		FacebookCombo.init();
	}
	
	public void PostMessage( string message, System.Action<FacebookCallbackMessage> callback  )
	{
		StartCoroutine( PostToFacebook( null, message, callback ) );
	}
	
	public void PostImage( Texture2D image, string caption, System.Action<FacebookCallbackMessage> callback  )
	{
		StartCoroutine( PostToFacebook( image, caption, callback ) );
	}
	
	IEnumerator PostToFacebook( Texture2D image, string caption, System.Action<FacebookCallbackMessage> callback )
	{
		// Waits one frame before doing any work.
		yield return null;
		
		Debug.Log( "Starting posting to facebook" );
		
		bool wait = false;
		bool isLoggedIn = false;
		// A locally valid session is confirmed with the server; if there is none, wait stays false
		// and isLoggedIn false, which leads straight to the login branch.
		if( FacebookCombo.isSessionValid() )
		{
			wait = true;
			Debug.Log( "Waiting for server response to if we have valid session" );
			Facebook.instance.checkSessionValidityOnServer( ( isValid ) =>
	       	{
	       		isLoggedIn = isValid;
				wait = false;
				Debug.Log( "Got response: " + isValid );
	       } );
		}
		
		// The loop ends only when the plugin callback clears wait.
		while( wait )
		{
			yield return null;
		}
		
		yield return null;
		
		Debug.Log( "Are we logged in?" );
		
		if( !isLoggedIn )
		{
			Debug.Log( "Not logged in, ask user to login" );
			wait = true;
			string[] permissions = new string[]{ "publish_actions" };
			FacebookCombo.loginWithPublishPermissions( permissions );
			// The event handlers are kept in locals so the same delegates can be unsubscribed
			// after the wait.
			System.Action opened = ()=>
			{
				wait = false;
				isLoggedIn = true;
				
				Debug.Log( "Login success" );
			};
			// Login failure reports to the caller here; because isLoggedIn stays false, the
			// posting branch is skipped and the callback is not invoked twice.
			System.Action<P31Error> failed = ( error )=>
			{
				wait = false;
				isLoggedIn = false;
				if( callback != null )
				{
					callback( new FacebookCallbackMessage( false, "Failed to login: " + error.code + ", " + error.message ) );
				}
				Debug.Log( "Login fail" );
			};
			FacebookManager.sessionOpenedEvent += opened;
			FacebookManager.loginFailedEvent += failed;
			
			while( wait )
			{
				yield return null;
			}
			// Unsubscribing keeps handlers from accumulating across repeated posts.
			FacebookManager.sessionOpenedEvent -= opened;
			FacebookManager.loginFailedEvent -= failed;
			
			Debug.Log( "Log in done" );
		}
		
		if( isLoggedIn )
		{
			Debug.Log( "Logged in, trying to post image" );
			
			if( image != null )
			{
				byte[] imageByteArray = image.EncodeToPNG();
				Facebook.instance.postImage( imageByteArray, caption, ( s, o )=>
		       	{
		       		if( callback != null )
					{
						// A null or empty first argument from the plugin counts as success; any
						// other text is reported as the error along with the second argument.
						if( s != null && s != string.Empty )
						{						
							Debug.Log( "Image not posted" );
							callback( new FacebookCallbackMessage( false, "Failed to post image: " + s + ", " + o ) );
						}
						else
						{
							Debug.Log( "Image posted" );
							callback( new FacebookCallbackMessage( true, "Image posted" ) );
						}
					}
		       } );
			}
			else
			{
				Facebook.instance.postMessage( caption, ( s, o )=>
	           	{
	           		if( callback != null )
					{
						if( s != null && s != string.Empty )
						{
							callback( new FacebookCallbackMessage( false, "Failed to post message: " + s + ", " + o ) );
						}
						else
						{
							callback( new FacebookCallbackMessage( true, "Message posted" ) );
						}
					}
	           });
			}
		}
	}
}
