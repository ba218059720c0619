/*
 * Rewrites the gamepad face-button bindings across an InputActionAsset to suit the connected
 * controller type. Initialize stores the asset and registers one button mapping per gamepad type.
 * OnDeviceChanged then calls ApplyButtonMapping. On its first run that method records every plain
 * gamepad binding path, keyed by map name, action name and binding index. On each run it rewrites
 * those bindings from the recorded paths, so switching between controller types never stacks one
 * swap on another. Dispose clears both dictionaries and the capture flag.
 */
using System;
using System.Collections.Generic;
using Dradaria.Common.Enum;
using UnityEngine.InputSystem;

namespace Dradaria.Inputs
{
    public class InputActionOperator : IInputDeviceOperator
    {
        private PlayerInput input;
        private InputActionAsset inputActionAsset;
        
        // 원본 버튼 바인딩 경로를 저장하기 위한 변수들 (동적 매핑 변경 지원용)
        private readonly Dictionary<GamepadType, PlatformGamepadButtonMapping> mappings = new();
        /// <summary>
        /// Keyed by "map/action/index" from GetBindingKey, and valued with the path the binding had
        /// at first capture; only non-composite bindings whose path contains "Gamepad" or "gamepad"
        /// are stored.
        /// </summary>
        private readonly Dictionary<string, string> originalBindingPaths = new();
        /// <summary>
        /// Set once the paths are recorded, so later ApplyButtonMapping calls reuse the first
        /// snapshot instead of paths that have already been rewritten.
        /// </summary>
        private bool isOriginalPathsCaptured = false;
        
        public PlayerInput Input
        {
            set => input = value;
        }
        
        public void Initialize(PlayerInput input, InputActionAsset inputActionAsset)
        {
            D.Log("InputActionOperator 초기화됨");
            
            this.Input = input;
            this.inputActionAsset = inputActionAsset;

            // 플랫폼별 버튼 매핑 초기화
            var Xbox = new PlatformGamepadButtonMapping
            {
                NorthButtonPath = "buttonNorth",
                WestButtonPath = "buttonWest",
                SouthButtonPath = "buttonSouth",
                EastButtonPath = "buttonEast"
            };

            // 플랫폼별 버튼 매핑 초기화
            var PlayStation = new PlatformGamepadButtonMapping
            {
                NorthButtonPath = "buttonNorth",
                WestButtonPath = "buttonWest",
                SouthButtonPath = "buttonSouth",
                EastButtonPath = "buttonEast"
            };

            // The Switch mapping swaps positions: north trades with west and south trades with
            // east, so a binding authored for buttonSouth ends up on buttonEast.
            var Switch = new PlatformGamepadButtonMapping
            {
                NorthButtonPath = "buttonWest",
                WestButtonPath = "buttonNorth",
                SouthButtonPath = "buttonEast",
                EastButtonPath = "buttonSouth"
            };

            // AddMapping overwrites by key, so calling Initialize again replaces these three
            // entries rather than failing.
            AddMapping(GamepadType.Xbox, Xbox);
            AddMapping(GamepadType.PlayStation, PlayStation);
            AddMapping(GamepadType.Switch, Switch);
        }
        
        public void Update()
        {
            // 현재는 업데이트 로직이 필요하지 않음
        }
        
        public void OnDeviceChanged(InputDeviceType deviceType, GamepadType gamepadType)
        {
            // Only the gamepad type selects the mapping; the device type is not used here.
            ApplyButtonMapping(gamepadType);
        }
        
        public void Dispose()
        {
            // 저장된 데이터 정리
            mappings.Clear();
            originalBindingPaths.Clear();
            // With the flag reset, the next ApplyButtonMapping records paths again, and it does
            // nothing until mappings are registered again.
            isOriginalPathsCaptured = false;
        }
        
        // 버튼 매핑 제어
        public void AddMapping(GamepadType gamepadType, PlatformGamepadButtonMapping mapping)
        {
            mappings[gamepadType] = mapping;
            D.Log($"Button mapping for {gamepadType} added.");
        }
        
        public void ApplyButtonMapping(GamepadType gamepadType)
        {
            D.Log($"Applying button mapping for {gamepadType}.");
            
            // An unregistered gamepad type leaves mapping null, and the check below turns that
            // into a silent return.
            mappings.TryGetValue(gamepadType, out var mapping);
            
            // This also returns when Initialize has not yet supplied an asset, so nothing is
            // captured or changed.
            if (inputActionAsset == null || mapping == null)
                return;
                
            // 처음 호출될 때 원본 바인딩 경로를 저장
            if (!isOriginalPathsCaptured)
            {
                // The capture must happen before the first rewrite. Otherwise the snapshot would
                // hold swapped paths, and a later switch back, such as Switch to Xbox, could not
                // restore the authored buttons.
                CaptureOriginalBindingPaths();
                isOriginalPathsCaptured = true;
            }
            
            // 전체 InputActionAsset의 모든 ActionMap에 매핑 적용
            foreach (var actionMap in inputActionAsset.actionMaps)
            {
                UpdateActionMapBindings(actionMap, mapping);
            }
            
            D.Log($"Applied button mapping for {gamepadType} to InputActionAsset.");
        }
        
        /// <summary>
        /// 원본 바인딩 경로를 저장하는 메서드
        /// </summary>
        private void CaptureOriginalBindingPaths()
        {
            originalBindingPaths.Clear();
            
            // InputActionAsset에서 원본 경로 정보 캡처
            foreach (var actionMap in inputActionAsset.actionMaps)
            {
                foreach (var action in actionMap.actions)
                {
                    for (int i = 0; i < action.bindings.Count; i++)
                    {
                        var binding = action.bindings[i];
                        
                        // InputActionAsset에서만 관리하므로 단순하게 경로만 저장
                        if (!binding.isComposite && !binding.isPartOfComposite && !string.IsNullOrEmpty(binding.path))
                        {
                            // 게임패드 바인딩만 저장 (버튼 경로에 gamepad가 포함된 경우)
                            if (binding.path.Contains("Gamepad") || binding.path.Contains("gamepad"))
                            {
                                // The index i counts every binding of the action, composite ones
                                // included, which matches the index used by
                                // UpdateActionBindingsFromPath and ChangeBinding.
                                string key = GetBindingKey(actionMap.name, action.name, i);
                                originalBindingPaths[key] = binding.path;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// 바인딩 키를 생성하는 유틸리티 메서드
        /// </summary>
        private string GetBindingKey(string actionMapName, string actionName, int bindingIndex)
        {
            // Example: map "Player", action "Jump" and binding 0 give "Player/Jump/0".
            return $"{actionMapName}/{actionName}/{bindingIndex}";
        }
        
        /// <summary>
        /// ActionMap의 바인딩을 업데이트하는 메서드
        /// </summary>
        private void UpdateActionMapBindings(InputActionMap actionMap, PlatformGamepadButtonMapping mapping)
        {
            foreach (var action in actionMap.actions)
            {
                UpdateActionBindingsFromPath(actionMap.name, action, mapping);
            }
        }
        
        /// <summary>
        /// 저장된 원본 경로를 기반으로 바인딩을 업데이트하는 메서드
        /// </summary>
        private void UpdateActionBindingsFromPath(string actionMapName, InputAction action, PlatformGamepadButtonMapping mapping)
        {
            for (int i = 0; i < action.bindings.Count; i++)
            {
                var binding = action.bindings[i];
                
                // Composite binding이나 저장된 원본 경로가 없으면 건너뜀
                if (binding.isComposite || binding.isPartOfComposite)
                    continue;
                
                string key = GetBindingKey(actionMapName, action.name, i);
                // Bindings that are not in the snapshot, such as keyboard paths or bindings added
                // after capture, keep their current path.
                if (!originalBindingPaths.TryGetValue(key, out string originalPath))
                    continue;
                
                // 원본 경로에서 버튼 부분을 매핑된 버튼으로 변경
                string newButtonPath = GetMappedButtonPath(originalPath, mapping);
                
                // Null means the recorded path names no face button (a stick or trigger, for
                // example), so that binding keeps its current path.
                if (!string.IsNullOrEmpty(newButtonPath))
                {
                    // 새로운 경로 생성
                    string newActionPath = $"<Gamepad>/{newButtonPath}";
                    // The device part is always rewritten to <Gamepad>; for example, a recorded
                    // "<Gamepad>/buttonSouth" under the Switch mapping becomes
                    // "<Gamepad>/buttonEast".
                    action.ChangeBinding(i).WithPath(newActionPath);
                }
            }
        }
        
        /// <summary>
        /// 매핑에서 버튼 경로를 찾는 메서드
        /// </summary>
        private string GetMappedButtonPath(string originalPath, PlatformGamepadButtonMapping mapping)
        {
            // Substring checks run in the order north, south, west, east, and the first button
            // name found in the path decides the result.
            if (originalPath.Contains("buttonNorth"))
                return mapping.NorthButtonPath;
            else if (originalPath.Contains("buttonSouth"))
                return mapping.SouthButtonPath;
            else if (originalPath.Contains("buttonWest"))
                return mapping.WestButtonPath;
            else if (originalPath.Contains("buttonEast"))
                return mapping.EastButtonPath;
            
            return null; // 매핑할 버튼이 없는 경우
        }
    }
}
