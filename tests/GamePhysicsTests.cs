/*
 * Checks GamePhysics against the example's ship: the wall placement and scene settings, where
 * tiles, joints and debris go, how freeing a body shifts later bodies and renumbers joint indices,
 * and how joint slots are reused. xUnit builds a new instance for every test, so each test gets a
 * fresh Director and scene.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.Physics2D;
using Xunit;

namespace HermitCrabInSpace {
	// Each test starts from the example's scene: a 100 box, and a ship turned UP at the origin (body 4), its
	// middle tile (5), corner tile (6) and side tile (7) in a square, joined 4-5, 5-6, 4-7 and 6-7.
	public class GamePhysicsTests
	{
		GamePhysics physics;
		PhysicsBody ship, middleTile, cornerTile, sideTile;

		public GamePhysicsTests ()
		{
			Director.Initialize ();
			physics = new GamePhysics (100.0f);
			ship = physics.createShip (new Vector2 (0, 0));
			ship.rotation = GamePhysics.UP;
			middleTile = physics.addTile (ship, new Vector2 (2, 0));
			cornerTile = physics.addTile (middleTile, new Vector2 (0, 2));
			sideTile = physics.addTile (ship, new Vector2 (0, 2));
			physics.addJoint (ship, middleTile);
			physics.addJoint (middleTile, cornerTile);
			physics.addJoint (ship, sideTile);
			physics.addJoint (cornerTile, sideTile);
		}

		[Fact]
		public void wallsStandRoundTheBoxWithNoGravity ()
		{
			// The walls sit half the box size out on each side. The left and right walls use shape
			// 1, and the top and bottom walls use shape 0.
			Assert.Equal (new[] { new Vector2 (-50, 0), new Vector2 (0, 50), new Vector2 (0, -50), new Vector2 (50, 0) }, Array.ConvertAll (physics.sceneBodies[..4], body => body.position));
			Assert.Equal (new uint[] { 1, 0, 0, 1 }, Array.ConvertAll (physics.sceneBodies[..4], body => body.shapeIndex));
			Assert.Equal (new Vector2 (0, 0), physics.Gravity);
			Assert.Equal (0.75f, physics.restitutionCoeff);
		}

		[Fact]
		public void addTileTurnsTheOffsetAndAddJointAnchorsAtTheSecondBody ()
		{
			// Offsets of 2 land 2.1 apart, turned by the parent's UP rotation.
			Assert.Equal ("(0,2.1) (-2.1,2.1) (-2.1,0)", middleTile.position + " " + cornerTile.position + " " + sideTile.position);
			Assert.Equal (GamePhysics.UP, sideTile.rotation);
			PhysicsJoint joint = physics.sceneJoints[2];
			Assert.Equal ((4u, 7u), (joint.GetIndex1 (), joint.GetIndex2 ()));
			Assert.Equal (sideTile.position, joint.anchor);
			Assert.Equal ((new Vector2 (0.5f, 0), new Vector2 (0, 0.5f), 1.0f), (joint.axis1Lim, joint.axis2Lim, joint.angleLim));
		}

		[Fact]
		public void addDebrisMovesAndSpinsUnturned ()
		{
			PhysicsBody debris = physics.addDebris (new Vector2 (20, 20), new Vector2 (-1, 0), 0.5f);
			Assert.Same (debris, physics.sceneBodies[8]);
			// Debris keeps rotation 0 whatever its spin.
			Assert.Equal (((uint)GamePhysics.ShapeType.SMALL_DEBRIS, new Vector2 (20, 20), new Vector2 (-1, 0), 0.5f, 0.0f), (debris.shapeIndex, debris.position, debris.velocity, debris.angularVelocity, debris.rotation));
		}

		[Fact]
		public void freeBodyShiftsTheLaterBodiesAndReindexesTheJoints ()
		{
			physics.freeBody (middleTile);
			physics.freeBody (null);
			physics.freeBody (new PhysicsBody (physics.sceneShapes[0], 1.0f));
			// Freeing null or a body outside the scene changes nothing, so only the middle tile's
			// removal counts: 8 bodies become 7.
			Assert.Equal (7, physics.NumBody);
			Assert.Equal (new[] { ship, cornerTile, sideTile }, physics.sceneBodies[4..7]);
			// Joints 0 and 1 touched the middle tile, so they are freed. The side tile moved from
			// 7 to 6, so 4-7 became 4-6, and 6-7 became 5-6 and kept its anchor.
			Assert.Equal (new[] { false, false, true, true }, physics.jointsUsed[..4]);
			Assert.Equal ((4u, 6u), (physics.sceneJoints[2].GetIndex1 (), physics.sceneJoints[2].GetIndex2 ()));
			Assert.Equal ((5u, 6u, sideTile.position), (physics.sceneJoints[3].GetIndex1 (), physics.sceneJoints[3].GetIndex2 (), physics.sceneJoints[3].anchor));
		}

		[Fact]
		public void freedJointSlotsAreHandedOutAgainLowestFirst ()
		{
			physics.removeJoints (middleTile);
			Assert.Equal (new[] { false, false, true, true }, physics.jointsUsed[..4]);
			// Each call hands out the lowest free slot and marks it used. Slots 2 and 3 stay
			// taken, so 0 and 1 come first, then 4 to 249, then -1 once all 250 are used.
			Assert.Equal (0, physics.getNextUnusedJointNum ());
			Assert.Equal (1, physics.getNextUnusedJointNum ());
			for (int slot = 4; slot < 250; ++slot)
				Assert.Equal (slot, physics.getNextUnusedJointNum ());
			Assert.Equal (-1, physics.getNextUnusedJointNum ());
			// A body that is not in the scene has no id.
			Assert.Equal (-1, physics.getBodyId (new PhysicsBody (physics.sceneShapes[0], 1.0f)));
		}
	}
}
