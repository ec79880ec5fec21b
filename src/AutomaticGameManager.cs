using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using Syrania;

/// <summary>
/// Records robot position and cube spawn commands by index and replays them in a loop.
/// </summary>
public class AutomaticGameManager : GameManager
{
	private List<Command> savedCommands;
	private int curPlaybackIndex = 0;
	public int positionCount = 10;
	
	// Use this for initialization
	public override void Start ()
	{
		base.Start ();
		curPlaybackIndex = 0;
		savedCommands = new List<Command>(positionCount);
	}

	// Don't allow switching modes with 0 saved positions
	public override void switchMode()
	{
		// Switching with no saved positions is refused, so savedCommands[0] below exists.
		if(((AutomaticGuiController)guiController).getSavedPositionCount() == 0)
			return;
		
		base.switchMode();

		// If we're in automatic mode now, play back to the first position
		setRobotsMode(manualMode);
		curPlaybackIndex = 0;
		((AutomaticGuiController)guiController).loadPosition(curPlaybackIndex);

		//  If the first command is a spawn command, execute the most recently prior
		//  robot pos comand
		if (savedCommands[0] is CubeSpawnCommand)
		{
			bool found = false;
			for (int i = savedCommands.Count - 1; (i > -1) && (!found); --i)
			{
				if (savedCommands[i] is RobotPosCommand)
				{
					savedCommands[i].Execute();
				 	found = true;
				}
			}
		}
	}

	// pass manual mode (or not manual mode) to the robot
	protected void setRobotsMode(bool mode)
	{
		foreach(RobotController robot in robots)
		{
			robot.setMode(mode);
		}
	}

	// return this manager's robots' internal robot interfaces
	protected Syrania.RobotInterface[] getRobotInterfaces()
	{
		Syrania.RobotInterface[] robInt = new Syrania.RobotInterface[robots.Length];
		for(int i = 0; i < robots.Length; i++)
		{
			robInt[i] = robots[i].getRobotInterface();
		}
		return robInt;
	}

	//  Saves a robot position command that uses slider values
	private void saveRobotPositionWithSlider(int index)
	{
		// Saving at Count appends, saving below Count replaces, and any higher index throws, so
		// the list never has gaps.
		if(index == savedCommands.Count)
		{
			Command pc = ScriptableObject.CreateInstance("RobotPosSliderCommand") as Command;
			pc.Init(getRobotInterfaces(), railControllers);
			savedCommands.Add(pc);
		}
		else if(index < savedCommands.Count)
		{
			savedCommands[index] = ScriptableObject.CreateInstance("RobotPosSliderCommand") as Command;
			savedCommands[index].Init(getRobotInterfaces(), railControllers);
		}
		else
		{
			throw new SyraniaException("Trying to save a robot position at index " + index + 
				                             " when there is only " + savedCommands.Count + " items in the list.");
		}
	}

	//  saves a robot position command
	public void saveRobotPosition(int index)
	{
		// When rail controllers exist, the slider variant is saved instead and the plain command
		// is never created.
		if (railControllers.Length > 0)
		{
			saveRobotPositionWithSlider(index);
			return;
		}
		if(index == savedCommands.Count)
		{
			Command pc = ScriptableObject.CreateInstance("RobotPosCommand") as Command;
			pc.Init(getRobotInterfaces());
			savedCommands.Add(pc);
		}
		else if(index < savedCommands.Count)
		{
			savedCommands[index] = ScriptableObject.CreateInstance("RobotPosCommand") as Command;
			savedCommands[index].Init(getRobotInterfaces());
		}
		else
		{
			throw new SyraniaException("Trying to save a robot position at index " + index + 
				                             " when there is only " + savedCommands.Count + " items in the list.");
		}
	}

	// saves a cube spawn command
	public void saveCubeSpawn(int index)
	{
		if(index == savedCommands.Count)
		{
			Command cs = ScriptableObject.CreateInstance("CubeSpawnCommand") as Command;
			savedCommands.Add(cs);
		}
		else if(index < savedCommands.Count)
		{
			savedCommands[index] = ScriptableObject.CreateInstance("CubeSpawnCommand") as Command;
		}
		else
		{
			throw new SyraniaException("Trying to save a cube spawn at index " + index + 
				                             " when there is only " + savedCommands.Count + " items in the list.");
		}

		//run it while we're at it!
		runCommand(index);
	}

	public void runCommand(int index)
	{
		if(savedCommands[index] == null)
		{
			throw new SyraniaException("trying to load a saved position that doesn't exist. lol");
		}
		
		savedCommands[index].Execute();
		curPlaybackIndex = index;
	}

	// run the next command, and return the index of the new command
	public int nextCommand()
	{
		// Wraps to 0 after the last position, for example with 3 positions, 2 goes to 0.
		curPlaybackIndex = (curPlaybackIndex + 1) % ((AutomaticGuiController)guiController).getSavedPositionCount();
		runCommand(curPlaybackIndex);
		return curPlaybackIndex;
	}

	// toggle visibility of a button made for robot position or spawn command
	public void setButtonVisibility(Button b, bool visible)
	{
		if(b) ((AutomaticGuiController)guiController).setCommandButtonVisible(b, visible);
	}

	// clear the command at the specified index
	public void clearCommand(int index)
	{
		savedCommands.RemoveAt(index);
	}

	// clear all commands
	public void clearCommands()
	{
		curPlaybackIndex = 0;
		savedCommands = new List<Command>(positionCount);
	}

	public Command getCommand(int index)
	{
		Command com = null;
		// An out-of-range index returns null instead of throwing.
		try
		{
			com = savedCommands[index];
		} 
		catch (System.ArgumentOutOfRangeException)
		{
			com = null;
		}
		return com;
	}
}
