using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	[Fact]
	public void BoardSwitchesGravityOnForTheFrontWheelOnly () {
		var wheel = new GameObject("FrontWheel").AddComponent<Rigidbody>();
		var other = new GameObject("Rock").AddComponent<Rigidbody>();
		var board = new GameObject("Board");
		board.AddComponent<Board>();
		board.SendMessage("Start");
		board.SendMessage("OnCollisionEnter", new Collision { gameObject = other.gameObject });
		board.SendMessage("OnCollisionEnter", new Collision { gameObject = wheel.gameObject });
		Assert.False(other.useGravity);
		Assert.True(wheel.useGravity);
	}
}
