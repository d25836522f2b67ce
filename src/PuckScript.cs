/*
 * Drives the puck's Rigidbody2D on every physics step. It caps the speed at maxSpeed, then pushes
 * the puck inward when it lies near a screen edge and is nearly still on that axis. The edges come
 * from the main orthographic camera and are checked as ±half-extents, so the view is treated as
 * centred on the origin. Player hits give a glow on both bodies, particles and a hit sound,
 * limited to one every 0.3 s of real time. Border hits always give a sound and effects.
 */
using UnityEngine;

public class PuckScript : MonoBehaviour {

    [HideInInspector]
    public Rigidbody2D cachedRigidbody2D;

    public float maxSpeed = 10f;
    public float minVelocityOnEdge = 1f;

    private OnCustomCallback callback;
    private AIPlayer aiPlayer;
	private CircleCollider2D collider;

	private float lastTimeParticle = 0f;

	void Awake () {
        // Components are cached in Awake because FixedUpdate and GetRadius use them on every step.
        cachedRigidbody2D = GetComponent<Rigidbody2D>();
        callback = GetComponent<OnCustomCallback>();
		collider = GetComponent<CircleCollider2D> ();
    }

	void Start()
	{
        aiPlayer = FindObjectOfType<AIPlayer>();
    }

    void FixedUpdate() {
        float cachedSpeed = cachedRigidbody2D.velocity.magnitude;
        // Rescales to exactly maxSpeed and keeps the direction. Example: velocity (12, 16) has
        // magnitude 20; with a cap of 10 it becomes (6, 8).
        if (cachedSpeed >= maxSpeed) {
            cachedRigidbody2D.velocity = cachedRigidbody2D.velocity.normalized * maxSpeed;
        }

        #region Fix Puck bug not reflecting to border when very fast

        // orthographicSize is half the view height, and multiplying by aspect gives half the
        // width. Example: size 5, aspect 0.5625 gives a half-width of 2.8125.
        float camHeight = Camera.main.orthographicSize;
        float camWidth = camHeight * Camera.main.aspect;
        Vector3 cachedPos = gameObject.transform.position;

        // The edge zone starts 1.15 radii inside the view. Example: radius 0.4 gives 0.46, so the
        // right threshold is 2.8125 − 0.46 = 2.3525.
        float puckOffsetFromBorder = 1.15f * GetRadius();
        float xPosWithOffsetFromBorder = camWidth - puckOffsetFromBorder;
        float yPosWithOffsetFromBorder = camHeight - puckOffsetFromBorder;

        // offset for goal bound
        float puckOffsetFromBorder2 = 1.5f * GetRadius();
        float xPosWithOffsetFromBorder2 = camWidth - puckOffsetFromBorder2;
        float yPosWithOffsetFromBorder2 = camHeight - puckOffsetFromBorder2;

        // Each axis is tested separately, so only the axis that has stalled near its own edge gets
        // a push.
        bool isXVelocityPuckMin = Mathf.Abs(cachedRigidbody2D.velocity.x) < minVelocityOnEdge ? true : false;
        bool isYVelocityPuckMin = Mathf.Abs(cachedRigidbody2D.velocity.y) < minVelocityOnEdge ? true : false;
        bool isMinVelocity = (isXVelocityPuckMin || isYVelocityPuckMin) ;

        // check right/left bound
        if (cachedPos.x > xPosWithOffsetFromBorder && isXVelocityPuckMin) {
            // AddForce uses the default force mode, and it is reapplied every physics step while
            // the puck stays in the zone and slow, until it moves out.
            cachedRigidbody2D.AddForce(new Vector2(-1f * 5, 0));
        }
        if (cachedPos.x < -xPosWithOffsetFromBorder && isXVelocityPuckMin) {
            cachedRigidbody2D.AddForce(new Vector2(1f * 5, 0));
        }

        // check up/down bound
        if (cachedPos.y > yPosWithOffsetFromBorder && cachedPos.x > 1.33f && cachedPos.x < xPosWithOffsetFromBorder && isYVelocityPuckMin) {
            // Vertical pushes apply only when |x| is above 1.33 and inside the side threshold, so
            // the central band from x = −1.33 to 1.33 never gets one.
            cachedRigidbody2D.AddForce(new Vector2(0f, -1f * 5));
        }
        if (cachedPos.y < -yPosWithOffsetFromBorder && cachedPos.x > 1.33f && cachedPos.x < xPosWithOffsetFromBorder && isYVelocityPuckMin) {
            cachedRigidbody2D.AddForce(new Vector2(0f, 1f * 5));
        }
        if (cachedPos.y > yPosWithOffsetFromBorder && cachedPos.x < -1.33f && cachedPos.x > -xPosWithOffsetFromBorder && isYVelocityPuckMin) {
            cachedRigidbody2D.AddForce(new Vector2(0f, -1f * 5));
        }
        if (cachedPos.y < -yPosWithOffsetFromBorder && cachedPos.x < -1.33f && cachedPos.x > -xPosWithOffsetFromBorder && isYVelocityPuckMin) {
            cachedRigidbody2D.AddForce(new Vector2(0f, 1f * 5));
        }

        #endregion
    }

	void OnCollisionEnter2D(Collision2D collision)
    {
		if (collision.collider.CompareTag(GameTags.Player))
		{
			// Extra check to compensate for collider wide touching
			if (Time.realtimeSinceStartup - lastTimeParticle > 0.3f)
			{
				// The player's OnCustomCallback receives "Glow" as well, so both the player and
				// the puck light up.
				collision.collider.GetComponent<OnCustomCallback> ().CustomCallback ("Glow");
				OnCollisionEffects(collision);

				// The timestamp is set only for hits that pass the check, so any further contact
				// within 0.3 s gives no glow, particles or sound.
				lastTimeParticle = Time.realtimeSinceStartup;

				// play sound puck hits player
				SoundManager.Instance.PlayPuckHitSound();
			}
		} 
		else if (collision.collider.CompareTag (GameTags.Border))
		{
			// play sound puck hits playzone
			SoundManager.Instance.PlayBorderSound();

			OnCollisionEffects(collision);
		}
    }

	void OnCollisionEffects(Collision2D collision)
	{
		// Visual effect
		this.callback.CustomCallback ("Glow");

		// Spawn Particles on everyy contact position
		for (int i = 0; i < collision.contacts.Length; i++) {
			// Spawns one pooled particle per contact point, so a multi-point contact uses several
			// pool objects at once.
			ParticlePoolManager.Instance.InstantiateParticle (collision.contacts [i].point);
		}
	}

	public float GetRadius()
	{
		// Returns the collider's radius field as set, without the transform's scale.
		return (collider.radius);
	}
}
