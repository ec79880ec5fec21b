using UnityEngine;

public class AutomaticGameManagerStacking : AutomaticGameManager
{
	public StackScoreNotifier stackScoreNotifier;

	public override void switchMode()
	{
		base.switchMode();

		// If we're in automatic mode now, reset the #s on StackScoreNotifier
		
		stackScoreNotifier.reset();
	}

	protected void SetExplosiveChance(float chance)
	{
		foreach (CubeSpawner spawner in cubeSpawners)
			spawner.explosiveCubeChance = chance;
	}
}
