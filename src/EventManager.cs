/*
 * Static fan-out from gameplay events, reported by Car among others, to the statistics and
 * achievement systems. Each method forwards its arguments unchanged and keeps no state.
 */
using UnityEngine;
using System;

public class EventManager
{
	public	static void	onBuyCar(int carType)
	{
		AchievementsSystem.onBuyCar(carType);
	}
	
	public	static void	onCollideRoadBlock()
	{
		AchievementsSystem.onCollideRoadBlock();
	}
	
	public	static void	onCollideSide()
	{
		AchievementsSystem.onCollideSide();
	}
	
	/// <summary>
	/// Distance, play time, gold use and item use are the four events also sent to
	/// StatisticsSystem, always before AchievementsSystem. Every other method reaches
	/// AchievementsSystem alone.
	/// </summary>
	public	static void	onDistanceUpdate(float deltaDistance)
	{
		StatisticsSystem.onDistanceUpdate(deltaDistance);
		AchievementsSystem.onDistanceUpdate(deltaDistance);
	}
	
	public	static void	onEnterAccelerateRoad()
	{
		AchievementsSystem.onEnterAccelerateRoad();
	}
	
	public	static void	onEnterDecelerateRoad()
	{
		AchievementsSystem.onEnterDecelerateRoad();
	}
	
	public	static void	onExitTunnel()
	{
		AchievementsSystem.onExitTunnel();
	}
	
	public	static void	onGameOver()
	{
		AchievementsSystem.onGameOver();
	}
	
	public	static void	onGameStart()
	{
		AchievementsSystem.onGameStart();
	}
	
	public	static void	onGetGoldUpdate()
	{
		AchievementsSystem.onGetGoldUpdate();
	}
	
	public	static void	onGoldMagnet()
	{
		AchievementsSystem.onGoldMagnet();
	}
	
	public	static void	onHideEnter()
	{
		AchievementsSystem.onHideEnter();
	}
	
	public	static void	onHideExit()
	{
		AchievementsSystem.onHideExit();
	}
	
	public	static void	onPassCar()
	{
		AchievementsSystem.onPassCar();
	}
	
	public	static void	onPlayTimeUpdate(float deltaTime)
	{
		StatisticsSystem.onPlayTimeUpdate(deltaTime);
		AchievementsSystem.onPlayTimeUpdate(deltaTime);
	}
	
	public	static void	onRecoverEnter()
	{
		AchievementsSystem.onRecoverEnter();
	}
	
	public	static void	onRecoverLife()
	{
		AchievementsSystem.onRecoverLife();
	}
	
	public	static void	onSaveGoldUpdate()
	{
		AchievementsSystem.onSaveGoldUpdate();
	}
	
	public	static void	onScoreUpdate(float currentScore)
	{
		AchievementsSystem.onScoreUpdate(currentScore);
	}
	
	/// <summary>
	/// Car sends this on every frame it coasts or brakes outside the tutorial.
	/// </summary>
	public	static void	onSlowDownUpdate()
	{
		AchievementsSystem.onSlowDownUpdate();
	}
	
	/// <summary>
	/// Car passes the frame's smoothed delta time on every frame it requests SpeedUp outside the
	/// tutorial.
	/// </summary>
	public	static void	onSpeedUpUpdate(float deltaTime)
	{
		AchievementsSystem.onSpeedUpUpdate(deltaTime);
	}
	
	public	static void	onSwitchCar()
	{
		AchievementsSystem.onSwitchCar();
	}
	
	public	static void	onUseGold(int count)
	{
		StatisticsSystem.onUseGold(count);
		AchievementsSystem.onUseGold(count);
	}
	
	public	static void	onUseItem(GameProp.Type itemType)
	{
		StatisticsSystem.onUseItem(itemType);
		AchievementsSystem.onUseItem(itemType);
	}
}
