/*
 * Fart-cloud variant that drives two particle systems, one on this object and one on its first
 * child. While the tool reports drags, Update stops both emitters and pushes live particles toward
 * negative x. Otherwise it resets the tool count to zero and resumes emission. On finish the cloud
 * is removed through its controller before the zoom-out and the base cleanup.
 */
using UnityEngine;

public class VerbInteraction_FartCloud : VerbInteraction {
	
	private ParticleSystem _particleSystem1;
	public ParticleSystem particleSystem1 {
		get {
			if( _particleSystem1 == null ) {
				_particleSystem1 = GetComponent<ParticleSystem>();
			}
			return _particleSystem1;
		}
		set {
			_particleSystem1 = value;
		}
	}
	
	private ParticleSystem _particleSystem2;
	public ParticleSystem particleSystem2 {
		get {
			if( _particleSystem2 == null ) {
				_particleSystem2 = transform.GetChild(0).GetComponent<ParticleSystem>();
			}
			return _particleSystem2;
		}
		set {
			_particleSystem2 = value;
		}
	}
	
	private FartCloud _fartCloud;
	public FartCloud fartCloud {
		get {
			if( _fartCloud == null ) {
				_fartCloud = GetComponent<FartCloud>();
			}
			return _fartCloud;
		}
	}

	protected override void BeforeVerbInteraction () {
		base.BeforeVerbInteraction();
		ZoomInOnObject();
		
	}
	
	protected override void AfterVerbInteraction () {
		GameController.instance.fartCloudcontroller.RemoveFartAccesser( fartCloud );
		MainCameraControls.instance.LerpCameraZoomAccesser( MainCameraControls.instance.maxZoom );
		base.AfterVerbInteraction();
	}
	
	protected override void ToolCounterIncreased () {
		
	}
	
	/// <summary>
	/// Set by each drag report and cleared by the next Update, so it means "dragged since the last
	/// frame".
	/// </summary>
	bool beingDragged;
	public override void ToolBeingDragged () {
		base.ToolBeingDragged();
		beingDragged = true;
	}
	
	void Update() {
		if( beingDragged ) {
			particleSystem1.enableEmission = false;
			particleSystem2.enableEmission = false;
			SetParticleForce( new Vector3( -1f, 0f, 0f ) );
			beingDragged = false;
		}
		else {
			// Runs on every frame without a drag, so toolObject must be assigned before this
			// component updates; the count is zeroed whenever dragging pauses.
			toolObject.SetToolCount( 0 );
			particleSystem1.enableEmission = true;
			particleSystem2.enableEmission = true;
			SetParticleForce( new Vector3( 0f, 0f, 0f ) );
		}
	}
	
	private void SetParticleForce( Vector3 force ) {
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[particleSystem.particleCount];
 
        particleSystem1.GetParticles(particles);
 
        for (int i = 0; i < particles.Length; i++) {
            // Each velocity grows by force × deltaTime × (Time.time − startLifetime) / lifetime.
            // For example, deltaTime 0.02, Time.time 10, startLifetime 5 and lifetime 2.5 give a
            // factor of 2, so x velocity drops by 0.04. GetParticles fills a copy, so SetParticles
            // writes the result back.
            particles[i].velocity += force * Time.deltaTime * ((Time.time - particles[i].startLifetime) / particles[i].lifetime);
        }
 
        //apply the particle changes to the Particle System
        particleSystem1.SetParticles(particles, particles.Length);
		
		particles = new ParticleSystem.Particle[particleSystem2.particleCount];
		particleSystem2.GetParticles(particles);
 
        for (int i = 0; i < particles.Length; i++) {
            particles[i].velocity += force * Time.deltaTime * ((Time.time - particles[i].startLifetime) / particles[i].lifetime);
        }
 
        //apply the particle changes to the Particle System
        particleSystem2.SetParticles(particles, particles.Length);
    }
}
