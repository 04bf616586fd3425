/*
 * The game's tuning values. Distances in pixels (a grid cell is 32), angles in degrees (the full
 * cone; halves are compared), times in seconds.
 */
public class GameParameters
{
	private static GameParameters s_Params = new GameParameters();

	// Moving objects
	public float m_MOProjectileDistance = 256;		// farthest target a projectile can reach
	public float m_MOProjectileStunTime = 3;		// a guard hit by a projectile stands stunned

	// Security agents
	public float m_SARadioactiveStunTime = 5;		// stunned after the radioactive donut
	public float m_SARadioactivePostStunTime = 1;	// wait after the stun before patrolling again
	public float m_SALaxativeToiletTime = 5;		// stays at the toilet after the laxative donut

	// Vision cones
	public float m_VCRadius1 = 100;					// close half-disc: seen at any angle in front
	public float m_VCRadius2 = 200;					// middle band inside m_VCAngle1: seen at once
	public float m_VCRadius3 = 300;					// far band inside m_VCAngle2: suspicion
	public float m_VCAngle1 = 60;
	public float m_VCAngle2 = 90;
	public float m_VCOffset = 0;					// cone apex ahead of the guard (0: at the guard)
	public float m_VCBoxRadius = 48;				// a box hides no one closer than this
	public float m_VCSuspiciousDuration = 2;		// far sighting that ends in game over
	public float m_VCRestartDuration = 3;			// out of sight before suspicion ends
	public float m_VCDelayBeforeGameOver = 1;		// detection to game over screen

	public static GameParameters Params
	{
		get { return s_Params; }
	}
}
