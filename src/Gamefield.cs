/*
 * Builds and runs a match. StartNewGame wipes the container, spawns the puck and two paddles (an
 * AI on top in PlayerVsAI), hands the paddles to the touch zones and gives each paddle a
 * half-field boundary derived from the border colliders. A goal arrives through OnScorePlayer,
 * which scores it, waits while the HUD stays in Goal, then either finishes the match or resets
 * positions. GameplayManager reads Winner and the two scores when it opens the finish window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CyneVik.Ads;
using CyneVik.Utils;

public class Gamefield : Singleton<Gamefield> {

   [Header("Container elements")]
   public Transform container;

   [Header("Begining pos")]
   public Vector3 playerBottomPointSpawn;

   public Vector3 playerTopPointSpawn;
   public Vector3 puckPointSpawnAtStart;
   public Vector3 puckPointSpawnAtTopGoal;
   public Vector3 puckPointSpawnAtBottomGoal;

   [Header("Prefabs")]
   public PuckScript puckPrefab;

   public BasePlayer player1Prefab;
   public BasePlayer player2Prefab;
   public BasePlayer playerAIPrefab;

   public BoxCollider2D borderUp;
   public BoxCollider2D borderDown;
   public BoxCollider2D borderLeft;
   public BoxCollider2D borderRight;

   [Header("Radius player")]
   public float radiusPlayer = 0.5f;

   [Header("Touch vars")]
   public TouchZone touchZoneTop;

   public TouchZone touchZoneBottom;
   public LayerMask playerTouchMask;

   /// <summary>
   /// Holds -1 before a winner is decided, 0 when the bottom player wins and 1 when the top player
   /// wins.
   /// </summary>
   private int winner;
   private int scorePlayerBottom;
   private int scorePlayerTop;
   private List<BasePlayer> players;
   private List<BasePlayer> touchPlayerList = new List<BasePlayer>();
   private Dictionary<Touch, BasePlayer> touchBasePlayers = new Dictionary<Touch, BasePlayer>();

   [HideInInspector]
   public PuckScript puckScript;

   private BasePlayer playerBottom;
   private BasePlayer playerTop;
   private RaycastHit2D hit;

   public int Winner { 
      get { return winner;}    
      set { winner = value;}
   }

   public int ScorePlayerBottom { 
      get { return scorePlayerBottom;}    
      set { scorePlayerBottom = value;}
   }

   public int ScorePlayerTop {
      get { return scorePlayerTop; }    
      set { scorePlayerTop = value; }
   }

   public void StartNewGame() 
   {
      AdManager.Instance.ShowFull(null, null);
     
     if(GameplayManager.Instance.gameType == GameType.PlayerVsAI)  {
         GameAnalytics.OnLevelStart(
             "PlayerVsAI", GameAnalytics.Data("Difficulty", GameplayManager.Instance.difficulty));
     }
     else  {
         GameAnalytics.OnLevelStart("PlayerVsPlayer", null);
     }

      // Clearing happens before spawning. Done afterwards, it would destroy the new puck and
      // paddles, which share the container.
      ClearGameField();
      puckScript = Instantiate(puckPrefab, puckPointSpawnAtStart, Quaternion.identity, container);
      players = new List<BasePlayer>();

      switch (GameplayManager.Instance.gameType)
      {
         case GameType.PlayerVsAI:
            playerBottom = Instantiate(player1Prefab, playerBottomPointSpawn, Quaternion.identity, container);
            // The cast below needs playerAIPrefab to carry an AIPlayer. The AI receives the puck
            // in the same frame, before any FixedUpdate reads it.
            playerTop = Instantiate(playerAIPrefab, playerTopPointSpawn, Quaternion.identity, container);
            ((AIPlayer)playerTop).SetPuck(puckScript.transform);

            touchZoneTop.SetZoneForPlayer(playerTop);
            touchZoneBottom.SetZoneForPlayer(playerBottom);
            break;
         
         default:
            playerBottom = Instantiate(player1Prefab, playerBottomPointSpawn, Quaternion.identity, container);
            playerTop = Instantiate(player2Prefab, playerTopPointSpawn, Quaternion.identity, container);

            touchZoneTop.SetZoneForPlayer(playerTop);
            touchZoneBottom.SetZoneForPlayer(playerBottom);
            break;
      }

      players.Add(playerBottom);
      players.Add(playerTop);

      // Each paddle keeps the outer walls but stops one radius short of the centre line. With
      // radiusPlayer 0.5, the bottom paddle tops out at y -0.5 and the top paddle bottoms out at y
      // 0.5.
      Boundary b = GetBounds();
      playerBottom.SetBoundary(new Boundary(-Vector3.up * radiusPlayer, b.down, b.left, b.right));
      playerTop.SetBoundary(new Boundary(b.up, Vector3.up * radiusPlayer, b.left, b.right));
   }


   public void ClearGameField()
   {
      // Also runs on every entry to the main menu, so it resets the score and returns particles to
      // their pool as well as destroying objects.
      CyneVik.AeroHockey.Utils.ClearTransform(container);
      ResetPlayersScore();
      ParticlePoolManager.Instance.PlaceAllEndPool();
   }

   /// <summary>
   /// The side names the goal that was entered, and the puck respawns at the point set for that
   /// goal. Velocities are zeroed so nothing keeps sliding after the teleport.
   /// </summary>
   private void ResetAllPositions(PlayerSide playerSideGoal)
   {
      switch (playerSideGoal)
      {
         case PlayerSide.Top:
            puckScript.transform.position = puckPointSpawnAtTopGoal;
            break;

         case PlayerSide.Bottom:
            puckScript.transform.position = puckPointSpawnAtBottomGoal;
            break;

         default:
            puckScript.transform.position = puckPointSpawnAtStart;
            break;
      }

      puckScript.cachedRigidbody2D.velocity = Vector2.zero;

      playerTop.transform.position = playerTopPointSpawn;
      playerTop.rigidbody2D.velocity = Vector2.zero;

      playerBottom.transform.position = playerBottomPointSpawn;
      playerBottom.rigidbody2D.velocity = Vector2.zero;
   }

   /// <summary>
   /// Started by GoalCollider. The side passed in is the goal's own side, so a puck in the bottom
   /// goal scores for the top player. Switching to Goal first makes GoalCollider ignore further
   /// triggers until play resumes.
   /// </summary>
   public IEnumerator OnScorePlayer(PlayerSide playerSide)
   {
      GameplayManager.Instance.ChangeHudState(HudState.Goal);

      if (playerSide == PlayerSide.Bottom)
      {
         scorePlayerTop += 1;
      }
      else
      {
         scorePlayerBottom += 1;
      }

      GameplayManager.Instance.gameWindows.inGameWindow.UpdateViewScore(scorePlayerBottom, scorePlayerTop);

      // Polls each frame until the goal animation sets hudState back to Play. If nothing does, the
      // coroutine never finishes.
      while (GameplayManager.Instance.hudState == HudState.Goal)
      {
         yield return new WaitForEndOfFrame();
      }

      if (scorePlayerTop >= GameplayManager.Instance.countGoals || scorePlayerBottom >= GameplayManager.Instance.countGoals)
      {
         // Only one score rises per goal, so at most one side reaches countGoals here. With
         // countGoals 5 and the bottom at 5, winner becomes 0.
         winner = scorePlayerBottom >= GameplayManager.Instance.countGoals ? 0 : 1;
         GameplayManager.Instance.ChangeHudState(HudState.Finish);
      }
      else
      {
		 // Particles and positions reset only when the match goes on. A finished match is left as
		 // it stands behind the finish window.
		 ParticlePoolManager.Instance.PlaceAllEndPool();
         ResetAllPositions(playerSide);
      }
   }

   /// <summary>
   /// Assigns hudState directly and skips ChangeHudState, so no window opens and prevHudState keeps
   /// its old value.
   /// </summary>
   public void OnBeginGoalsLabel()
   {
      GameplayManager.Instance.hudState = HudState.Goal;
      SoundManager.Instance.UpdateSoundStats();
   }

   /// <summary>
   /// Setting Play directly avoids ChangeHudState(Play), which would start a new match.
   /// </summary>
   public void OnFinishGoalsLabel()
   {
      GameplayManager.Instance.hudState = HudState.Play;
      SoundManager.Instance.UpdateSoundStats();
   }

   /// <summary>
   /// Runs the same finish test as OnScorePlayer, then yields once.
   /// </summary>
   private IEnumerator CheckGameFinish()
   {
      if (scorePlayerTop >= GameplayManager.Instance.countGoals || scorePlayerBottom >= GameplayManager.Instance.countGoals)
      {
         winner = scorePlayerBottom >= GameplayManager.Instance.countGoals ? 0 : 1;
         GameplayManager.Instance.ChangeHudState(HudState.Finish);
      }

      yield return null;
   }

   private void ResetPlayersScore()
   {
      scorePlayerBottom = 0;
      scorePlayerTop = 0;
      winner = -1;
      GameplayManager.Instance.gameWindows.inGameWindow.UpdateViewScore(scorePlayerBottom, scorePlayerTop);
   }

   /// <summary>
   /// Takes the inner face of each border collider and insets it by radiusPlayer, so a paddle
   /// centre clamped here keeps the whole circle inside. For example, a borderUp with min y 5 and a
   /// radius of 0.5 gives up.y 4.5.
   /// </summary>
   private Boundary GetBounds()
   {
      Vector3 _up = new Vector3(0, borderUp.bounds.min.y - radiusPlayer, 0);
      Vector3 _down = new Vector3(0, borderDown.bounds.max.y + radiusPlayer, 0);
      Vector3 _left = new Vector3(borderLeft.bounds.max.x + radiusPlayer, 0, 0);
      Vector3 _right = new Vector3(borderRight.bounds.min.x - radiusPlayer, 0, 0);

      return new Boundary(_up, _down, _left, _right);
   }

   void OnDrawGizmos()
   {
      Gizmos.color = Color.blue;
      Gizmos.DrawWireSphere(playerBottomPointSpawn, .7f);
      Gizmos.color = Color.red;
      Gizmos.DrawWireSphere(playerTopPointSpawn, .7f);

      Gizmos.color = Color.red;
      Gizmos.DrawWireSphere(puckPointSpawnAtStart, .2f);
      Gizmos.DrawWireSphere(puckPointSpawnAtBottomGoal, .2f);
      Gizmos.DrawWireSphere(puckPointSpawnAtTopGoal, .2f);

      Gizmos.color = Color.magenta;
      Boundary b = GetBounds();
      // Draws a rectangle centred at the origin, sized from left.x and up.y doubled.
      Gizmos.DrawWireCube(Vector3.zero, new Vector3(b.left.x * 2, b.up.y * 2));
   }
}
