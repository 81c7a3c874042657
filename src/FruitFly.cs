/*
 * Wanders a fly around with a chain of random states. 70% of the time it pushes toward a random
 * point for 1 to 5 s; otherwise it idles for 0.3 to 1.4 s. Each state picks the next one when it
 * ends. Any trigger contact cancels the current state and makes the fly jump away in a random
 * direction, after which the chain resumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class FruitFly: MonoBehaviour {


    public Vector2 flyArea, flySpeed;
    public float jumpSpeed = 13f;

    private Rigidbody2D _rigidbody2D;
    /// <summary>
    /// The scale captured in Start is taken as facing left; facing right is the same scale with x
    /// negated.
    /// </summary>
    private Vector3 _facingLeft, _facingRight;
	// Use this for initialization
	void Start () {
        _facingLeft = transform.localScale;
        _facingRight = _facingLeft;
        _facingRight.x *= -1f;
        _rigidbody2D = GetComponent<Rigidbody2D>();
        PickNewThingToDo();
    }

    void Update() {
        if (_rigidbody2D.velocity.x > 0.1f) {
            transform.localScale = _facingRight;
        } else if (_rigidbody2D.velocity.x < -0.1f) {
            transform.localScale = _facingLeft;
        }
    }
	
    void PickNewThingToDo() {
        float roll = Random.value;
        if (roll < 0.7f) {
            StartCoroutine(MoveTowardsPoint());
        } else {
            StartCoroutine(Chill());
        }
    }

    System.Collections.IEnumerator Chill() {
        yield return new WaitForSeconds(Random.Range(0.3f, 1.4f));
        PickNewThingToDo();
    }

    System.Collections.IEnumerator MoveTowardsPoint() {
        // The range is symmetric around the world origin: with flyArea (5, 3) the point lies
        // within x −5..5 and y −3..3.
        Vector2 movePoint = new Vector2(Random.Range(flyArea.x, -flyArea.x), Random.Range(flyArea.y, -flyArea.y));
        Vector2 moveDirection = movePoint - (Vector2)transform.position;
        float speed = flySpeed.RandomBetweenEnds();
        // The direction is fixed at the start, so the fly keeps pushing the same way for the whole
        // flight and may pass the point.
        moveDirection.Normalize();
        float flyTime = Random.Range(1f, 5f);
        float timer = 0f;
        while (timer < flyTime) {
            _rigidbody2D.AddForce(moveDirection * speed, ForceMode2D.Force);
            timer += Time.deltaTime;
            yield return new WaitForFixedUpdate();
        }
        PickNewThingToDo();

    }

    System.Collections.IEnumerator JumpOutTheWay() {
        _rigidbody2D.AddForce(Random.insideUnitCircle.normalized * jumpSpeed, ForceMode2D.Impulse);
        yield return new WaitForSeconds(1f);
        PickNewThingToDo();
    }

    void OnTriggerEnter2D(Collider2D collider) {
        // Stops the running state first so two chains never run at once.
        StopAllCoroutines();
        StartCoroutine(JumpOutTheWay());
    }
}
