/*
 * Test slimer steered by the horizontal axis: it walks that way, or plans a jump that way on the
 * frame Left Control goes down.
 */
using UnityEngine;

public class PlayerSlimerTestBehaviour : SlimerBehaviour {

  protected override void MakeActions () {
    base.MakeActions();

    var hor = Input.GetAxisRaw("Horizontal");

		if(!Input.GetKeyDown(KeyCode.LeftControl)){
			if(hor > 0){
  		  MoveRight();
  		} else if(hor < 0){
  		  MoveLeft();
			}
		} else {
			if(hor > 0){
				JumpRight();
			} else if(hor < 0){
				JumpLeft();
			}
  	}
	}
}
