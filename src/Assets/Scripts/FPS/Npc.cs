namespace Assets.SWAT.Scripts.FPS.Npc { }
