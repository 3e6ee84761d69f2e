/*
 * Drives the game each frame. Start first writes global platform, graphics, control and audio
 * settings and builds the layer masks. It then passes each subsystem's start method to
 * GameCon.Start with a name and a zero argument, and finally resets GuiMessager. Update advances
 * cars, scene, scoring and smoking, then refreshes GUI and FPS text. LateUpdate moves the camera
 * separately.
 */
using GameTypes;
using UnityEngine;
using SolvonoTypes;
using CarTypes;
using CarsTypes;


public class GameController : MonoBehaviour
{
	public CarsController carsCon;
	public AudioController audioCon;
	public GuiController guiCon;
	public GuiDialogs guiDial;
	public CrowdController crowdCon;
	public DecoController decoCon;
	public CameraController camCon;
	public SceneController sceneCon;
	public ScoringController scoreCon;
	public SmokingController smokeCon;



	// INITIALIZE
	private void Start()
	{
		// Settings and layer masks are filled before any subsystem start method is handed to
		// GameCon.Start.
		detectPlatform();
		setGraphics();
		setControls();
		setAudio();
		LayerMasks.initialize();

		GameCon.Start(new GameCon.SubsystemStart(audioCon.start), "AudioController", 0);
		GameCon.Start(new GameCon.SubsystemStart(carsCon.start), "CarsController", 0);
		GameCon.Start(new GameCon.SubsystemStart(guiCon.start), "GuiController", 0);
		GameCon.Start(new GameCon.SubsystemStart(guiDial.start), "GuiDialogs", 0);
		GameCon.Start(new GameCon.SubsystemStart(sceneCon.start), "SceneController", 0);
		GameCon.Start(new GameCon.SubsystemStart(scoreCon.start), "ScoringController", 0);
		GameCon.Start(new GameCon.SubsystemStart(smokeCon.start), "SmokingController", 0);

		GuiMessager.reset();
		started = true;
	}



	// MAIN LOOP
	private void Update()
	{
		carsCon.updateFrame();
		sceneCon.updateFrame();
		Scoring.updateFrame();
		Smoking.updateFrame();

		GuiMessager.updateText();
		carsCon.updateFpsText();
	}
	private void FixedUpdate()
	{
		if (started) {
		}
	}
	/// <summary>
	/// Unity runs LateUpdate after every Update of the frame, so the camera works from this frame's
	/// car and scene updates.
	/// </summary>
	private void LateUpdate()
	{
		camCon.updateFrame();
	}



	/// <summary>
	/// Set true only at the end of Start.
	/// </summary>
	private bool started = false;



	// CONFIGURATION
	private void setGraphics()
	{
		Game.Grafix.fillRate = SystemInfo.graphicsPixelFillrate;
		Game.Grafix.shaderLevel = SystemInfo.graphicsShaderLevel;
		// Shadow sprites are enabled on mobile platforms, in the web player and in the editor.
		Game.Grafix.useShadowSprites = (Application.isMobilePlatform || Application.isWebPlayer || Application.isEditor);
		Game.Grafix.useGroundDecoration = true;
	}
	private void setControls()
	{
		Game.Controls.touchSupport = Input.touchSupported;
		Game.Controls.fingersUsed = 1;
	}
	private void setAudio()
	{
		Game.Audio.disabled = false;
	}
	private void detectPlatform()
	{
		// The platform is always set to iANDROID, whatever device is running.
		Game.Basics.platform = Platform.iANDROID;
	}



}
