/*
 * A pickup box that, when shown at a position, can reload its bonus tables from stored properties
 * chosen by endless stage or career mode. When a collider on the "H_Car" layer enters it, it hides
 * its mesh, passes its tables and position to the game state controller, and plays a smash effect
 * and sound.
 */
using UnityEngine;

public class H_BonusBox : H_MovableObject {

		public ParticleSystem particleSmash;
		public GameObject ojShadow;
		public float probabilityBonus = 1f;
		public float[] bonusProbabilityList = new float[] {0.5f, 0.1f, 0.1f, 0.1f, 0.1f};
		public Vector2[] bonusCountRangeList = new Vector2[]{
				new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5), new Vector2(2, 5)
		};
		public void show (Vector3 pos) {
				transform.position = pos;
				gameObject.SetActive(true);
				ojShadow.SetActive(true);
				renderer.enabled = true;
				// When properties come from the data store, the inspector defaults are replaced on
				// every show, including bonusProbabilityList, which takes the stored
				// bonusWeightList.
				if (GameController.isPropertyGetFromDataStore) {
						OtherProperty op;
						if (MonoInstance<H_GameStateController>.instance.isEndless) {
								op = OthersPropertyData.getH_bonusBoxPropertyByIndex(MonoInstance<H_GameStateController>.instance.endlessStage);
						} else {
								op = OthersPropertyData.getCareerH_bonusBoxProperty();
						}
						probabilityBonus = op.probabilityBonus;
						bonusProbabilityList = op.bonusWeightList;
						bonusCountRangeList = op.bonusCountRangeList;
				}
		}
		public void hide () {
				gameObject.SetActive(false);
				ojShadow.SetActive(false);
		}
		
		void OnTriggerEnter (Collider other) {
				if (other.gameObject.layer != LayerMask.NameToLayer("H_Car")) {
						return ;
				}
				// Only the renderer is turned off, not the object, so the smash particles can
				// still play; the object is deactivated later by hide.
				renderer.enabled = false;
				MonoInstance<H_GameStateController>.instance.onBonus(transform.position, bonusProbabilityList, bonusCountRangeList);
				particleSmash.Play();
				MonoInstance<AudioController>.instance.play(AudioType.BOX_SMASH);
		}
		
		public override void onMoveOver ()
		{
				hide ();
		}
}
