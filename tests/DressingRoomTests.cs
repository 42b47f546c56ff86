using System;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class DressingRoomTests
    {
        static DressingRoomBehaviour Room => DressingRoomBehaviour.Instance;

        static void TapCloth(ShopType type, string id)
        {
            foreach (ClothShopSlot s in Engine.Find("DressingRoom/Panel/Panels/" + type + "/Content").GetComponentsInChildren<ClothShopSlot>(true))
                if (s.mChild.mID == id) { GameHost.Tap(s.gameObject); return; }
            throw new Exception("no cloth " + id);
        }

        [Fact]
        public void Scratch()
        {
            Engine.Logged += (k, t) => { if (k != "Log") Console.WriteLine(k + ": " + t); };
            TestGame.StartPlayer(p => p.coin = 5000);
            for (int i = 0; i < 600 && GameHost.SceneName != "State_Simulation"; i++) Engine.Step();
            if (GameHost.SceneName != "State_Simulation") { TutorialManager.Instance.Init(); SceneManager.LoadScene("State_Simulation"); }
            TestGame.Input("frames 60");
            TestGame.Input("tap Dialogs/WhatNew/Dialog/Close", "frames 30");
            Console.WriteLine("=== tap dog");
            TestGame.Input("tap Gardens/Garden0/Dogs/Beagle(Clone)", "frames 30");
            Console.WriteLine(Room.state + " " + Room.txtCatName.text);
            Console.WriteLine("=== tap slot hat");
            TestGame.Input("tap DressingRoom/Panel/Slots/Hat", "frames 60");
            Console.WriteLine(Room.state + " ");
            Console.WriteLine("=== tap cloth");
            TapCloth(ShopType.Hat, "WinterHat"); TestGame.Input("frames 30");
            Console.WriteLine(Room.coinCost + " " + Room.curHat + " " + Room.dogAttachClothHelper.skeletonAnimation.Skeleton.FindSlot("Hat").Attachment?.Name);
            Console.WriteLine("=== buy");
            TestGame.Input("tap DressingRoom/Panel/Buy", "frames 30");
            var d = Engine.Find("Gardens/Garden0/Dogs/Beagle(Clone)").GetComponent<DogBehaviour>();
            Console.WriteLine(PlayerDataManager.Instance.Current.coin + " " + d.dogProperties.hatId + " " + d.dogWearingHelper.skeletonAnimation.Skeleton.FindSlot("Hat").Attachment?.Name);
            Console.WriteLine("=== close");
            TestGame.Input("tap DressingRoom/Panel/Close", "frames 60");
            Console.WriteLine(Room.state + " " + GameHost.Status());
        }
    }
}
