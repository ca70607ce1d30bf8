// Missing from the first commit: the call SoundManager makes when a hero's sounds are loaded (IHeroType passes LoadHeroSoundFinish).
/// <summary>
/// 角色音效加载完成
/// </summary>
public delegate void LoadHeroSoundsComplete();
