/*
 * Homes a bullet onto the object tagged boss; on contact it tints the boss, lowers vida by one,
 * sets tiempoTemblar to 1, knocks the boss back and plays ouch.
 */
using UnityEngine;

public class CannonBullet : MonoBehaviour {
	public GameObject boss;
	public MoebColor color;
	public float temp;

	void Start(){
		boss = GameObject.FindGameObjectWithTag ("boss");
	}

	void Update(){
		temp += Time.deltaTime;
		// For two seconds the bullet accelerates by an amount scaled with distance; after that its
		// velocity is set to eight times the offset so it closes in.
		if (temp >= 2.0f)
			this.rigidbody.velocity = (boss.transform.position - this.transform.position) * 8.0f;
		else
			this.rigidbody.velocity += (boss.transform.position - this.transform.position).normalized * Mathf.Sqrt((boss.transform.position - this.transform.position).magnitude) * 10.0f * Time.deltaTime;
	}

	void OnTriggerEnter(Collider col){
		if (col.gameObject.tag == "boss") {
			col.gameObject.transform.FindChild("GeoSphere001").gameObject.renderer.material.color += ColorCube.GetColor(color) / 2.0f;
			((Boss)col.gameObject.GetComponent(typeof(Boss))).vida -= 1;
			((Boss)col.gameObject.GetComponent(typeof(Boss))).tiempoTemblar = 1;
			col.gameObject.rigidbody.velocity = this.rigidbody.velocity * 4.0f;
			col.gameObject.animation.Play("ouch");
			Destroy (this.gameObject);
		}
	}

}
