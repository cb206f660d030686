/*
 * Destroys any object tagged "Character" that enters this 2D trigger.
 */
using UnityEngine;

// 死にゾーン
public class DeathZoneSCR : MonoBehaviour {
	
	void OnTriggerEnter2D(Collider2D other){
		Debug.Log("DeathZone");
		
		// キャラクターをオブジェクトに取り込む
		if (other.gameObject.tag == "Character") {
            Destroy(other.gameObject);
		}
	}
}
