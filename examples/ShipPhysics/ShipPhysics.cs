/*
 * Builds a walled scene and a four-body ship in GamePhysics, then prints every body and joint slot
 * after each step, so the effect of each call on body order, positions and joint slots can be read
 * off the console. Main and printScene share the static physics field.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.Physics2D;

namespace HermitCrabInSpace {
	// Builds a ship in GamePhysics as the game's scene would, then takes parts off, printing each step.
	public class ShipPhysics
	{
		static GamePhysics physics;

		public static void Main (string[] args)
		{
			Director.Initialize ();
			physics = new GamePhysics (100.0f);
			printScene ("walls of a 100 box");

			PhysicsBody ship = physics.createShip (new Vector2 (0, 0));
			// The ship is turned before the tiles go on. The tests expect addTile to turn each
			// offset by its parent's rotation and to give the tile that rotation.
			ship.rotation = GamePhysics.UP;
			PhysicsBody middleTile = physics.addTile (ship, new Vector2 (2, 0));
			PhysicsBody cornerTile = physics.addTile (middleTile, new Vector2 (0, 2));
			PhysicsBody sideTile = physics.addTile (ship, new Vector2 (0, 2));
			physics.addJoint (ship, middleTile);
			physics.addJoint (middleTile, cornerTile);
			physics.addJoint (ship, sideTile);
			physics.addJoint (cornerTile, sideTile);
			printScene ("ship turned UP, three tiles joined in a square");

			physics.addDebris (new Vector2 (20, 20), new Vector2 (-1, 0), 0.5f);
			printScene ("debris");

			physics.freeBody (middleTile);
			printScene ("freeBody of the middle tile");

			physics.removeJoints (ship);
			printScene ("removeJoints of the ship");
		}

		static void printScene (string step)
		{
			Console.WriteLine (step + ":");
			for (int i = 0; i < physics.NumBody; ++i) {
				PhysicsBody body = physics.sceneBodies[i];
				Console.WriteLine ("  body " + i + " " + body.position + " rotation " + body.rotation + " " + (GamePhysics.ShapeType)body.shapeIndex);
			}
			for (int i = 0; i < physics.NumJoint; ++i) {
				PhysicsJoint joint = physics.sceneJoints[i];
				// jointsUsed marks whether each listed slot still holds a live joint.
				Console.WriteLine ("  joint " + i + " " + joint.GetIndex1 () + "-" + joint.GetIndex2 () + (physics.jointsUsed[i] ? " used" : " free"));
			}
		}
	}
}
