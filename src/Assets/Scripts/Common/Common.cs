namespace Assets.Scripts.Common { }
