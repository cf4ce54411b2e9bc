public enum Nations { US, JP, RU, KR, CN, DE, FR, ES }

// 표시 순서 (Panther 가 처음, StugIII 가 마지막)
public enum NameOfTank { Panther, Tiger, T34, Sherman, StugIII }

public enum NameOfSuperSkill { DoubleCannonBall, TripleCannonBall, QuardrableCannonBall, GuardedMissile, BigBomb }

// Multi comes first so a remote tank's new Tank, which the packets fill, counts as a multiplayer tank.
public enum GameType { Multi, Single }

public enum Team { BLUE, RED }

public enum TankStatus { isAlive, isDead }

// Count is "unset".
public enum AIType { USER, AI, Count }

public enum NameOfTag { Count }

public enum BulletType { Bullet, GuidedMissile, BigBomb }

// The order of EffectManager's effectDic.
public enum NameOfParticle { BulletFired, BulletHit, TankExplosion, GuidedMissileFired, GuidedMissileExplosion, BigBombFired, BigBombExplosion }

public enum NameOfClip { Button, ButtonError, DoubleKill, TripleKill, QuadraKill, MultiKill }

public enum AchievementEventType { None, Burst, Dead, Mission1Complete, Mission2Complete, Mission3Complete, Mission4Complete, Mission5Complete, DoubleKill, TripleKill, QuadraKill, MultiKill }

public enum TypeOfUpgrade { Power, Armor, CoolTime }

public enum TypeOfOS { AOS }

public enum RankType { Single, Multi }

public enum MultiPlayGameMap { Desert }

public enum SceneName { Intro, Single, Multi }

public enum GameStatus { Win, Lose }

public enum ChatType { Lobby }
