using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using Microsoft.UI.Xaml.Markup;
namespace Loom.Companion.Controls.Loom_Companion_Controls_XamlTypeInfo
{
    [GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2605"), System.Diagnostics.DebuggerNonUserCode]
    internal class XamlTypeInfoProvider
    {
        private string[] _typeNameTable;
        private global::System.Type[] _typeTable;
        private global::System.Collections.Generic.List<Microsoft.UI.Xaml.Markup.IXamlMetadataProvider> _otherProviders;
        
        public IXamlType GetXamlTypeByType(global::System.Type type)
        {
            IXamlType xamlType;
            lock (_xamlTypeCacheByType)
            {
                if (_xamlTypeCacheByType.TryGetValue(type, out xamlType))
                {
                    return xamlType;
                }
                int typeIndex = LookupTypeIndexByType(type);
                if (typeIndex != -1)
                {
                    xamlType = CreateXamlType(typeIndex);
                }
                if (xamlType == null || (xamlType is XamlUserType && ((XamlUserType)xamlType).IsReturnTypeStub && !((XamlUserType)xamlType).IsLocalType))
                {
                    IXamlType interopType = CheckOtherMetadataProvidersForType(type);
                    if (interopType != null)
                    {
                        if (interopType.IsConstructible || xamlType == null)
                        { 
                            xamlType = interopType;
                        }
                    }
                }
                if (xamlType != null)
                {
                    _xamlTypeCacheByName.Add(xamlType.FullName, xamlType);
                    _xamlTypeCacheByType.Add(xamlType.UnderlyingType, xamlType);
                }
            }
            return xamlType;            
        }

        public IXamlType GetXamlTypeByName(string typeName)
        {
            if(String.IsNullOrEmpty(typeName))
                return null;
            IXamlType xamlType;
            lock (_xamlTypeCacheByType)
            {
                if (_xamlTypeCacheByName.TryGetValue(typeName, out xamlType))
                {
                    return xamlType;
                }
                int typeIndex = LookupTypeIndexByName(typeName);
                if (typeIndex != -1)
                {
                    xamlType = CreateXamlType(typeIndex);
                }
                if (xamlType == null || (xamlType is XamlUserType && ((XamlUserType)xamlType).IsReturnTypeStub && !((XamlUserType)xamlType).IsLocalType))
                {
                    IXamlType interopType = CheckOtherMetadataProvidersForName(typeName);
                    if (interopType != null)
                    {
                        if (interopType.IsConstructible || xamlType == null)
                        { 
                            xamlType = interopType;
                        }
                    }
                }
                if (xamlType != null)
                {
                    _xamlTypeCacheByName.Add(xamlType.FullName, xamlType);
                    _xamlTypeCacheByType.Add(xamlType.UnderlyingType, xamlType);
                }
            }
            return xamlType;            
        }

        public IXamlMember GetMemberByLongName(string longMemberName)
        {
            if(String.IsNullOrEmpty(longMemberName))
                return null;
            IXamlMember xamlMember;

            lock (_xamlMembers)
            {
                if (_xamlMembers.TryGetValue(longMemberName, out xamlMember))
                {
                    return xamlMember;
                }
                xamlMember = CreateXamlMember(longMemberName);
                if (xamlMember != null)
                {
                    _xamlMembers.Add(longMemberName, xamlMember);
                }
            }

            return xamlMember;
        }

        private void InitTypeTables()
        {
            _typeNameTable = new string[60];
            _typeNameTable[0] = "Loom.Companion.Controls.ContentToPlainTextConverter";
            _typeNameTable[1] = "Object";
            _typeNameTable[2] = "Loom.Companion.Controls.TranscriptItemTemplateSelector";
            _typeNameTable[3] = "Microsoft.UI.Xaml.Controls.DataTemplateSelector";
            _typeNameTable[4] = "Microsoft.UI.Xaml.DataTemplate";
            _typeNameTable[5] = "Loom.Companion.Controls.PermissionCard";
            _typeNameTable[6] = "Microsoft.UI.Xaml.Controls.UserControl";
            _typeNameTable[7] = "System.Windows.Input.ICommand";
            _typeNameTable[8] = "Loom.Companion.Controls.InlineBanner";
            _typeNameTable[9] = "Loom.Companion.Core.Transcript.BannerItem";
            _typeNameTable[10] = "Loom.Companion.Core.Transcript.TranscriptItem";
            _typeNameTable[11] = "Loom.Companion.Controls.WorkingLog";
            _typeNameTable[12] = "Loom.Companion.Controls.PlanCard";
            _typeNameTable[13] = "Loom.Companion.Controls.FinalizerSummary";
            _typeNameTable[14] = "Loom.Companion.Controls.ContentPartsPresenter";
            _typeNameTable[15] = "Microsoft.UI.Xaml.Controls.StackPanel";
            _typeNameTable[16] = "Microsoft.UI.Xaml.Controls.Panel";
            _typeNameTable[17] = "System.Collections.Generic.IReadOnlyList`1<Loom.Companion.Core.Protocol.ContentPart>";
            _typeNameTable[18] = "Microsoft.UI.Xaml.Controls.ProgressBar";
            _typeNameTable[19] = "Microsoft.UI.Xaml.Controls.Primitives.RangeBase";
            _typeNameTable[20] = "Boolean";
            _typeNameTable[21] = "Microsoft.UI.Xaml.Controls.ProgressBarTemplateSettings";
            _typeNameTable[22] = "Microsoft.UI.Xaml.DependencyObject";
            _typeNameTable[23] = "Microsoft.UI.Xaml.Controls.ProgressRing";
            _typeNameTable[24] = "Microsoft.UI.Xaml.Controls.Control";
            _typeNameTable[25] = "Double";
            _typeNameTable[26] = "Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings";
            _typeNameTable[27] = "Microsoft.UI.Xaml.Controls.PersonPicture";
            _typeNameTable[28] = "String";
            _typeNameTable[29] = "Microsoft.UI.Xaml.Media.ImageSource";
            _typeNameTable[30] = "Int32";
            _typeNameTable[31] = "Windows.ApplicationModel.Contacts.Contact";
            _typeNameTable[32] = "Microsoft.UI.Xaml.Controls.PersonPictureTemplateSettings";
            _typeNameTable[33] = "Loom.Companion.Controls.ChatSurface";
            _typeNameTable[34] = "Loom.Companion.Controls.CodeBlock";
            _typeNameTable[35] = "Loom.Companion.Controls.EmbeddedImage";
            _typeNameTable[36] = "Loom.Companion.Controls.BoolToVisibilityConverter";
            _typeNameTable[37] = "Loom.Companion.Controls.ContentHasTextToVisibilityConverter";
            _typeNameTable[38] = "Loom.Companion.Controls.StepGlyphVisibilityConverter";
            _typeNameTable[39] = "Loom.Companion.Controls.StepExpandedVisibilityConverter";
            _typeNameTable[40] = "Loom.Companion.Controls.StepTintConverter";
            _typeNameTable[41] = "Loom.Companion.Controls.StepRailConverter";
            _typeNameTable[42] = "Loom.Companion.Controls.StepWeightConverter";
            _typeNameTable[43] = "Loom.Companion.Controls.StepForegroundConverter";
            _typeNameTable[44] = "Loom.Companion.Controls.StepNotReachedLabelConverter";
            _typeNameTable[45] = "Loom.Companion.Controls.StepOutputTemplateSelector";
            _typeNameTable[46] = "Loom.Companion.Controls.ToolActivityGroupRow";
            _typeNameTable[47] = "Microsoft.UI.Xaml.Controls.Expander";
            _typeNameTable[48] = "Microsoft.UI.Xaml.Controls.ContentControl";
            _typeNameTable[49] = "Microsoft.UI.Xaml.Controls.ExpandDirection";
            _typeNameTable[50] = "System.Enum";
            _typeNameTable[51] = "System.ValueType";
            _typeNameTable[52] = "Microsoft.UI.Xaml.Controls.ExpanderTemplateSettings";
            _typeNameTable[53] = "Loom.Companion.Controls.SettingsPage";
            _typeNameTable[54] = "Loom.Companion.Core.Permissions.PermissionsCatalog";
            _typeNameTable[55] = "System.Collections.Generic.IReadOnlyDictionary`2<String, String>";
            _typeNameTable[56] = "Loom.Companion.Controls.ToolActivityRow";
            _typeNameTable[57] = "Loom.Companion.Controls.UnsupportedSurface";
            _typeNameTable[58] = "Microsoft.UI.Xaml.Controls.TreeViewNode";
            _typeNameTable[59] = "System.Collections.Generic.IList`1<Microsoft.UI.Xaml.Controls.TreeViewNode>";

            _typeTable = new Type[60];
            _typeTable[0] = typeof(global::Loom.Companion.Controls.ContentToPlainTextConverter);
            _typeTable[1] = typeof(object);
            _typeTable[2] = typeof(global::Loom.Companion.Controls.TranscriptItemTemplateSelector);
            _typeTable[3] = typeof(global::Microsoft.UI.Xaml.Controls.DataTemplateSelector);
            _typeTable[4] = typeof(global::Microsoft.UI.Xaml.DataTemplate);
            _typeTable[5] = typeof(global::Loom.Companion.Controls.PermissionCard);
            _typeTable[6] = typeof(global::Microsoft.UI.Xaml.Controls.UserControl);
            _typeTable[7] = typeof(global::System.Windows.Input.ICommand);
            _typeTable[8] = typeof(global::Loom.Companion.Controls.InlineBanner);
            _typeTable[9] = typeof(global::Loom.Companion.Core.Transcript.BannerItem);
            _typeTable[10] = typeof(global::Loom.Companion.Core.Transcript.TranscriptItem);
            _typeTable[11] = typeof(global::Loom.Companion.Controls.WorkingLog);
            _typeTable[12] = typeof(global::Loom.Companion.Controls.PlanCard);
            _typeTable[13] = typeof(global::Loom.Companion.Controls.FinalizerSummary);
            _typeTable[14] = typeof(global::Loom.Companion.Controls.ContentPartsPresenter);
            _typeTable[15] = typeof(global::Microsoft.UI.Xaml.Controls.StackPanel);
            _typeTable[16] = typeof(global::Microsoft.UI.Xaml.Controls.Panel);
            _typeTable[17] = typeof(global::System.Collections.Generic.IReadOnlyList<global::Loom.Companion.Core.Protocol.ContentPart>);
            _typeTable[18] = typeof(global::Microsoft.UI.Xaml.Controls.ProgressBar);
            _typeTable[19] = typeof(global::Microsoft.UI.Xaml.Controls.Primitives.RangeBase);
            _typeTable[20] = typeof(bool);
            _typeTable[21] = typeof(global::Microsoft.UI.Xaml.Controls.ProgressBarTemplateSettings);
            _typeTable[22] = typeof(global::Microsoft.UI.Xaml.DependencyObject);
            _typeTable[23] = typeof(global::Microsoft.UI.Xaml.Controls.ProgressRing);
            _typeTable[24] = typeof(global::Microsoft.UI.Xaml.Controls.Control);
            _typeTable[25] = typeof(double);
            _typeTable[26] = typeof(global::Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings);
            _typeTable[27] = typeof(global::Microsoft.UI.Xaml.Controls.PersonPicture);
            _typeTable[28] = typeof(string);
            _typeTable[29] = typeof(global::Microsoft.UI.Xaml.Media.ImageSource);
            _typeTable[30] = typeof(int);
            _typeTable[31] = typeof(global::Windows.ApplicationModel.Contacts.Contact);
            _typeTable[32] = typeof(global::Microsoft.UI.Xaml.Controls.PersonPictureTemplateSettings);
            _typeTable[33] = typeof(global::Loom.Companion.Controls.ChatSurface);
            _typeTable[34] = typeof(global::Loom.Companion.Controls.CodeBlock);
            _typeTable[35] = typeof(global::Loom.Companion.Controls.EmbeddedImage);
            _typeTable[36] = typeof(global::Loom.Companion.Controls.BoolToVisibilityConverter);
            _typeTable[37] = typeof(global::Loom.Companion.Controls.ContentHasTextToVisibilityConverter);
            _typeTable[38] = typeof(global::Loom.Companion.Controls.StepGlyphVisibilityConverter);
            _typeTable[39] = typeof(global::Loom.Companion.Controls.StepExpandedVisibilityConverter);
            _typeTable[40] = typeof(global::Loom.Companion.Controls.StepTintConverter);
            _typeTable[41] = typeof(global::Loom.Companion.Controls.StepRailConverter);
            _typeTable[42] = typeof(global::Loom.Companion.Controls.StepWeightConverter);
            _typeTable[43] = typeof(global::Loom.Companion.Controls.StepForegroundConverter);
            _typeTable[44] = typeof(global::Loom.Companion.Controls.StepNotReachedLabelConverter);
            _typeTable[45] = typeof(global::Loom.Companion.Controls.StepOutputTemplateSelector);
            _typeTable[46] = typeof(global::Loom.Companion.Controls.ToolActivityGroupRow);
            _typeTable[47] = typeof(global::Microsoft.UI.Xaml.Controls.Expander);
            _typeTable[48] = typeof(global::Microsoft.UI.Xaml.Controls.ContentControl);
            _typeTable[49] = typeof(global::Microsoft.UI.Xaml.Controls.ExpandDirection);
            _typeTable[50] = typeof(global::System.Enum);
            _typeTable[51] = typeof(global::System.ValueType);
            _typeTable[52] = typeof(global::Microsoft.UI.Xaml.Controls.ExpanderTemplateSettings);
            _typeTable[53] = typeof(global::Loom.Companion.Controls.SettingsPage);
            _typeTable[54] = typeof(global::Loom.Companion.Core.Permissions.PermissionsCatalog);
            _typeTable[55] = typeof(global::System.Collections.Generic.IReadOnlyDictionary<string, string>);
            _typeTable[56] = typeof(global::Loom.Companion.Controls.ToolActivityRow);
            _typeTable[57] = typeof(global::Loom.Companion.Controls.UnsupportedSurface);
            _typeTable[58] = typeof(global::Microsoft.UI.Xaml.Controls.TreeViewNode);
            _typeTable[59] = typeof(global::System.Collections.Generic.IList<global::Microsoft.UI.Xaml.Controls.TreeViewNode>);
        }

        private int LookupTypeIndexByName(string typeName)
        {
            if(_typeNameTable == null)
            {
                InitTypeTables();
            }
            for (int i=0; i<_typeNameTable.Length; i++)
            {
                if(string.CompareOrdinal(_typeNameTable[i], typeName)==0)
                {
                    return i;
                }
            }
            return -1;
        }

        private int LookupTypeIndexByType(Type type)
        {
            if(_typeTable == null)
            {
                InitTypeTables();
            }
            for(int i=0; i<_typeTable.Length; i++)
            {
                if(type == _typeTable[i])
                {
                    return i;
                }
            }
            return -1;
        }
 
        private object Activate_0_ContentToPlainTextConverter() { return new global::Loom.Companion.Controls.ContentToPlainTextConverter(); }
        private object Activate_2_TranscriptItemTemplateSelector() { return new global::Loom.Companion.Controls.TranscriptItemTemplateSelector(); }
        private object Activate_5_PermissionCard() { return new global::Loom.Companion.Controls.PermissionCard(); }
        private object Activate_8_InlineBanner() { return new global::Loom.Companion.Controls.InlineBanner(); }
        private object Activate_11_WorkingLog() { return new global::Loom.Companion.Controls.WorkingLog(); }
        private object Activate_12_PlanCard() { return new global::Loom.Companion.Controls.PlanCard(); }
        private object Activate_13_FinalizerSummary() { return new global::Loom.Companion.Controls.FinalizerSummary(); }
        private object Activate_14_ContentPartsPresenter() { return new global::Loom.Companion.Controls.ContentPartsPresenter(); }
        private object Activate_18_ProgressBar() { return new global::Microsoft.UI.Xaml.Controls.ProgressBar(); }
        private object Activate_23_ProgressRing() { return new global::Microsoft.UI.Xaml.Controls.ProgressRing(); }
        private object Activate_27_PersonPicture() { return new global::Microsoft.UI.Xaml.Controls.PersonPicture(); }
        private object Activate_31_Contact() { return new global::Windows.ApplicationModel.Contacts.Contact(); }
        private object Activate_33_ChatSurface() { return new global::Loom.Companion.Controls.ChatSurface(); }
        private object Activate_34_CodeBlock() { return new global::Loom.Companion.Controls.CodeBlock(); }
        private object Activate_35_EmbeddedImage() { return new global::Loom.Companion.Controls.EmbeddedImage(); }
        private object Activate_36_BoolToVisibilityConverter() { return new global::Loom.Companion.Controls.BoolToVisibilityConverter(); }
        private object Activate_37_ContentHasTextToVisibilityConverter() { return new global::Loom.Companion.Controls.ContentHasTextToVisibilityConverter(); }
        private object Activate_38_StepGlyphVisibilityConverter() { return new global::Loom.Companion.Controls.StepGlyphVisibilityConverter(); }
        private object Activate_39_StepExpandedVisibilityConverter() { return new global::Loom.Companion.Controls.StepExpandedVisibilityConverter(); }
        private object Activate_40_StepTintConverter() { return new global::Loom.Companion.Controls.StepTintConverter(); }
        private object Activate_41_StepRailConverter() { return new global::Loom.Companion.Controls.StepRailConverter(); }
        private object Activate_42_StepWeightConverter() { return new global::Loom.Companion.Controls.StepWeightConverter(); }
        private object Activate_43_StepForegroundConverter() { return new global::Loom.Companion.Controls.StepForegroundConverter(); }
        private object Activate_44_StepNotReachedLabelConverter() { return new global::Loom.Companion.Controls.StepNotReachedLabelConverter(); }
        private object Activate_45_StepOutputTemplateSelector() { return new global::Loom.Companion.Controls.StepOutputTemplateSelector(); }
        private object Activate_46_ToolActivityGroupRow() { return new global::Loom.Companion.Controls.ToolActivityGroupRow(); }
        private object Activate_47_Expander() { return new global::Microsoft.UI.Xaml.Controls.Expander(); }
        private object Activate_53_SettingsPage() { return new global::Loom.Companion.Controls.SettingsPage(); }
        private object Activate_56_ToolActivityRow() { return new global::Loom.Companion.Controls.ToolActivityRow(); }
        private object Activate_57_UnsupportedSurface() { return new global::Loom.Companion.Controls.UnsupportedSurface(); }
        private object Activate_58_TreeViewNode() { return new global::Microsoft.UI.Xaml.Controls.TreeViewNode(); }

        private void StaticInitializer_0_ContentToPlainTextConverter() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.ContentToPlainTextConverter).TypeHandle); }
        private void StaticInitializer_2_TranscriptItemTemplateSelector() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.TranscriptItemTemplateSelector).TypeHandle); }
        private void StaticInitializer_5_PermissionCard() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.PermissionCard).TypeHandle); }
        private void StaticInitializer_7_ICommand() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Windows.Input.ICommand).TypeHandle); }
        private void StaticInitializer_8_InlineBanner() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.InlineBanner).TypeHandle); }
        private void StaticInitializer_9_BannerItem() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Core.Transcript.BannerItem).TypeHandle); }
        private void StaticInitializer_10_TranscriptItem() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Core.Transcript.TranscriptItem).TypeHandle); }
        private void StaticInitializer_11_WorkingLog() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.WorkingLog).TypeHandle); }
        private void StaticInitializer_12_PlanCard() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.PlanCard).TypeHandle); }
        private void StaticInitializer_13_FinalizerSummary() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.FinalizerSummary).TypeHandle); }
        private void StaticInitializer_14_ContentPartsPresenter() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.ContentPartsPresenter).TypeHandle); }
        private void StaticInitializer_17_IReadOnlyList() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.IReadOnlyList<global::Loom.Companion.Core.Protocol.ContentPart>).TypeHandle); }
        private void StaticInitializer_18_ProgressBar() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ProgressBar).TypeHandle); }
        private void StaticInitializer_21_ProgressBarTemplateSettings() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ProgressBarTemplateSettings).TypeHandle); }
        private void StaticInitializer_23_ProgressRing() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ProgressRing).TypeHandle); }
        private void StaticInitializer_26_ProgressRingTemplateSettings() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings).TypeHandle); }
        private void StaticInitializer_27_PersonPicture() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.PersonPicture).TypeHandle); }
        private void StaticInitializer_31_Contact() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Windows.ApplicationModel.Contacts.Contact).TypeHandle); }
        private void StaticInitializer_32_PersonPictureTemplateSettings() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.PersonPictureTemplateSettings).TypeHandle); }
        private void StaticInitializer_33_ChatSurface() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.ChatSurface).TypeHandle); }
        private void StaticInitializer_34_CodeBlock() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.CodeBlock).TypeHandle); }
        private void StaticInitializer_35_EmbeddedImage() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.EmbeddedImage).TypeHandle); }
        private void StaticInitializer_36_BoolToVisibilityConverter() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.BoolToVisibilityConverter).TypeHandle); }
        private void StaticInitializer_37_ContentHasTextToVisibilityConverter() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.ContentHasTextToVisibilityConverter).TypeHandle); }
        private void StaticInitializer_38_StepGlyphVisibilityConverter() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.StepGlyphVisibilityConverter).TypeHandle); }
        private void StaticInitializer_39_StepExpandedVisibilityConverter() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.StepExpandedVisibilityConverter).TypeHandle); }
        private void StaticInitializer_40_StepTintConverter() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.StepTintConverter).TypeHandle); }
        private void StaticInitializer_41_StepRailConverter() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.StepRailConverter).TypeHandle); }
        private void StaticInitializer_42_StepWeightConverter() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.StepWeightConverter).TypeHandle); }
        private void StaticInitializer_43_StepForegroundConverter() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.StepForegroundConverter).TypeHandle); }
        private void StaticInitializer_44_StepNotReachedLabelConverter() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.StepNotReachedLabelConverter).TypeHandle); }
        private void StaticInitializer_45_StepOutputTemplateSelector() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.StepOutputTemplateSelector).TypeHandle); }
        private void StaticInitializer_46_ToolActivityGroupRow() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.ToolActivityGroupRow).TypeHandle); }
        private void StaticInitializer_47_Expander() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.Expander).TypeHandle); }
        private void StaticInitializer_49_ExpandDirection() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ExpandDirection).TypeHandle); }
        private void StaticInitializer_50_Enum() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Enum).TypeHandle); }
        private void StaticInitializer_51_ValueType() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.ValueType).TypeHandle); }
        private void StaticInitializer_52_ExpanderTemplateSettings() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ExpanderTemplateSettings).TypeHandle); }
        private void StaticInitializer_53_SettingsPage() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.SettingsPage).TypeHandle); }
        private void StaticInitializer_54_PermissionsCatalog() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Core.Permissions.PermissionsCatalog).TypeHandle); }
        private void StaticInitializer_55_IReadOnlyDictionary() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.IReadOnlyDictionary<string, string>).TypeHandle); }
        private void StaticInitializer_56_ToolActivityRow() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.ToolActivityRow).TypeHandle); }
        private void StaticInitializer_57_UnsupportedSurface() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Loom.Companion.Controls.UnsupportedSurface).TypeHandle); }
        private void StaticInitializer_58_TreeViewNode() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.TreeViewNode).TypeHandle); }
        private void StaticInitializer_59_IList() { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.IList<global::Microsoft.UI.Xaml.Controls.TreeViewNode>).TypeHandle); }

        private void VectorAdd_59_IList(object instance, object item)
        {
            ((global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Controls.TreeViewNode>)instance).Add((global::Microsoft.UI.Xaml.Controls.TreeViewNode)item);
        }
        private IXamlType CreateXamlType(int typeIndex)
        {
            XamlSystemBaseType xamlType=null;
            string typeName = _typeNameTable[typeIndex];
            Type type = _typeTable[typeIndex];
            switch (typeIndex)
            {
                
            case 0: // Loom.Companion.Controls.ContentToPlainTextConverter
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                ((XamlUserType)xamlType).Activator = Activate_0_ContentToPlainTextConverter;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_0_ContentToPlainTextConverter;
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 1: // Object
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 2: // Loom.Companion.Controls.TranscriptItemTemplateSelector
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.DataTemplateSelector"));
                ((XamlUserType)xamlType).Activator = Activate_2_TranscriptItemTemplateSelector;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_2_TranscriptItemTemplateSelector;
                ((XamlUserType)xamlType).AddMemberName("Permission");
                ((XamlUserType)xamlType).AddMemberName("Banner");
                ((XamlUserType)xamlType).AddMemberName("Narration");
                ((XamlUserType)xamlType).AddMemberName("PlanCard");
                ((XamlUserType)xamlType).AddMemberName("WorkingLog");
                ((XamlUserType)xamlType).AddMemberName("Summary");
                ((XamlUserType)xamlType).AddMemberName("UserMessage");
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 3: // Microsoft.UI.Xaml.Controls.DataTemplateSelector
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 4: // Microsoft.UI.Xaml.DataTemplate
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 5: // Loom.Companion.Controls.PermissionCard
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                ((XamlUserType)xamlType).Activator = Activate_5_PermissionCard;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_5_PermissionCard;
                ((XamlUserType)xamlType).AddMemberName("AnswerCommand");
                ((XamlUserType)xamlType).AddMemberName("Request");
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 6: // Microsoft.UI.Xaml.Controls.UserControl
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 7: // System.Windows.Input.ICommand
                xamlType = new XamlUserType(this, typeName, type, null);
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_7_ICommand;
                ((XamlUserType)xamlType).SetIsReturnTypeStub();
                break;
            case 8: // Loom.Companion.Controls.InlineBanner
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                ((XamlUserType)xamlType).Activator = Activate_8_InlineBanner;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_8_InlineBanner;
                ((XamlUserType)xamlType).AddMemberName("Banner");
                ((XamlUserType)xamlType).AddMemberName("RetryCommand");
                ((XamlUserType)xamlType).AddMemberName("DismissCommand");
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 9: // Loom.Companion.Core.Transcript.BannerItem
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Loom.Companion.Core.Transcript.TranscriptItem"));
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_9_BannerItem;
                ((XamlUserType)xamlType).SetIsReturnTypeStub();
                break;
            case 10: // Loom.Companion.Core.Transcript.TranscriptItem
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_10_TranscriptItem;
                break;
            case 11: // Loom.Companion.Controls.WorkingLog
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                ((XamlUserType)xamlType).Activator = Activate_11_WorkingLog;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_11_WorkingLog;
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 12: // Loom.Companion.Controls.PlanCard
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                ((XamlUserType)xamlType).Activator = Activate_12_PlanCard;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_12_PlanCard;
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 13: // Loom.Companion.Controls.FinalizerSummary
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                ((XamlUserType)xamlType).Activator = Activate_13_FinalizerSummary;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_13_FinalizerSummary;
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 14: // Loom.Companion.Controls.ContentPartsPresenter
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.StackPanel"));
                ((XamlUserType)xamlType).Activator = Activate_14_ContentPartsPresenter;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_14_ContentPartsPresenter;
                ((XamlUserType)xamlType).AddMemberName("Parts");
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 15: // Microsoft.UI.Xaml.Controls.StackPanel
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 16: // Microsoft.UI.Xaml.Controls.Panel
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 17: // System.Collections.Generic.IReadOnlyList<Loom.Companion.Core.Protocol.ContentPart>
                xamlType = new XamlUserType(this, typeName, type, null);
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_17_IReadOnlyList;
                ((XamlUserType)xamlType).SetIsReturnTypeStub();
                break;
            case 18: // Microsoft.UI.Xaml.Controls.ProgressBar
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Primitives.RangeBase"));
                ((XamlUserType)xamlType).Activator = Activate_18_ProgressBar;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_18_ProgressBar;
                ((XamlUserType)xamlType).AddMemberName("IsIndeterminate");
                ((XamlUserType)xamlType).AddMemberName("ShowError");
                ((XamlUserType)xamlType).AddMemberName("ShowPaused");
                ((XamlUserType)xamlType).AddMemberName("TemplateSettings");
                break;
            case 19: // Microsoft.UI.Xaml.Controls.Primitives.RangeBase
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 20: // Boolean
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 21: // Microsoft.UI.Xaml.Controls.ProgressBarTemplateSettings
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_21_ProgressBarTemplateSettings;
                ((XamlUserType)xamlType).SetIsReturnTypeStub();
                break;
            case 22: // Microsoft.UI.Xaml.DependencyObject
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 23: // Microsoft.UI.Xaml.Controls.ProgressRing
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                ((XamlUserType)xamlType).Activator = Activate_23_ProgressRing;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_23_ProgressRing;
                ((XamlUserType)xamlType).AddMemberName("IsActive");
                ((XamlUserType)xamlType).AddMemberName("IsIndeterminate");
                ((XamlUserType)xamlType).AddMemberName("Maximum");
                ((XamlUserType)xamlType).AddMemberName("Minimum");
                ((XamlUserType)xamlType).AddMemberName("TemplateSettings");
                ((XamlUserType)xamlType).AddMemberName("Value");
                break;
            case 24: // Microsoft.UI.Xaml.Controls.Control
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 25: // Double
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 26: // Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_26_ProgressRingTemplateSettings;
                ((XamlUserType)xamlType).SetIsReturnTypeStub();
                break;
            case 27: // Microsoft.UI.Xaml.Controls.PersonPicture
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                ((XamlUserType)xamlType).Activator = Activate_27_PersonPicture;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_27_PersonPicture;
                ((XamlUserType)xamlType).AddMemberName("BadgeGlyph");
                ((XamlUserType)xamlType).AddMemberName("BadgeImageSource");
                ((XamlUserType)xamlType).AddMemberName("BadgeNumber");
                ((XamlUserType)xamlType).AddMemberName("BadgeText");
                ((XamlUserType)xamlType).AddMemberName("Contact");
                ((XamlUserType)xamlType).AddMemberName("DisplayName");
                ((XamlUserType)xamlType).AddMemberName("Initials");
                ((XamlUserType)xamlType).AddMemberName("IsGroup");
                ((XamlUserType)xamlType).AddMemberName("PreferSmallImage");
                ((XamlUserType)xamlType).AddMemberName("ProfilePicture");
                ((XamlUserType)xamlType).AddMemberName("TemplateSettings");
                break;
            case 28: // String
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 29: // Microsoft.UI.Xaml.Media.ImageSource
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 30: // Int32
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 31: // Windows.ApplicationModel.Contacts.Contact
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_31_Contact;
                ((XamlUserType)xamlType).SetIsReturnTypeStub();
                break;
            case 32: // Microsoft.UI.Xaml.Controls.PersonPictureTemplateSettings
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_32_PersonPictureTemplateSettings;
                ((XamlUserType)xamlType).SetIsReturnTypeStub();
                break;
            case 33: // Loom.Companion.Controls.ChatSurface
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                ((XamlUserType)xamlType).Activator = Activate_33_ChatSurface;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_33_ChatSurface;
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 34: // Loom.Companion.Controls.CodeBlock
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                ((XamlUserType)xamlType).Activator = Activate_34_CodeBlock;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_34_CodeBlock;
                ((XamlUserType)xamlType).AddMemberName("Code");
                ((XamlUserType)xamlType).AddMemberName("CodeLanguage");
                ((XamlUserType)xamlType).AddMemberName("Label");
                ((XamlUserType)xamlType).AddMemberName("Header");
                ((XamlUserType)xamlType).AddMemberName("MaxCodeHeight");
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 35: // Loom.Companion.Controls.EmbeddedImage
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                ((XamlUserType)xamlType).Activator = Activate_35_EmbeddedImage;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_35_EmbeddedImage;
                ((XamlUserType)xamlType).AddMemberName("Base64Data");
                ((XamlUserType)xamlType).AddMemberName("Caption");
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 36: // Loom.Companion.Controls.BoolToVisibilityConverter
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                ((XamlUserType)xamlType).Activator = Activate_36_BoolToVisibilityConverter;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_36_BoolToVisibilityConverter;
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 37: // Loom.Companion.Controls.ContentHasTextToVisibilityConverter
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                ((XamlUserType)xamlType).Activator = Activate_37_ContentHasTextToVisibilityConverter;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_37_ContentHasTextToVisibilityConverter;
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 38: // Loom.Companion.Controls.StepGlyphVisibilityConverter
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                ((XamlUserType)xamlType).Activator = Activate_38_StepGlyphVisibilityConverter;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_38_StepGlyphVisibilityConverter;
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 39: // Loom.Companion.Controls.StepExpandedVisibilityConverter
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                ((XamlUserType)xamlType).Activator = Activate_39_StepExpandedVisibilityConverter;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_39_StepExpandedVisibilityConverter;
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 40: // Loom.Companion.Controls.StepTintConverter
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                ((XamlUserType)xamlType).Activator = Activate_40_StepTintConverter;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_40_StepTintConverter;
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 41: // Loom.Companion.Controls.StepRailConverter
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                ((XamlUserType)xamlType).Activator = Activate_41_StepRailConverter;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_41_StepRailConverter;
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 42: // Loom.Companion.Controls.StepWeightConverter
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                ((XamlUserType)xamlType).Activator = Activate_42_StepWeightConverter;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_42_StepWeightConverter;
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 43: // Loom.Companion.Controls.StepForegroundConverter
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                ((XamlUserType)xamlType).Activator = Activate_43_StepForegroundConverter;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_43_StepForegroundConverter;
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 44: // Loom.Companion.Controls.StepNotReachedLabelConverter
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                ((XamlUserType)xamlType).Activator = Activate_44_StepNotReachedLabelConverter;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_44_StepNotReachedLabelConverter;
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 45: // Loom.Companion.Controls.StepOutputTemplateSelector
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.DataTemplateSelector"));
                ((XamlUserType)xamlType).Activator = Activate_45_StepOutputTemplateSelector;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_45_StepOutputTemplateSelector;
                ((XamlUserType)xamlType).AddMemberName("Permission");
                ((XamlUserType)xamlType).AddMemberName("Content");
                ((XamlUserType)xamlType).AddMemberName("ToolGroup");
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 46: // Loom.Companion.Controls.ToolActivityGroupRow
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                ((XamlUserType)xamlType).Activator = Activate_46_ToolActivityGroupRow;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_46_ToolActivityGroupRow;
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 47: // Microsoft.UI.Xaml.Controls.Expander
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentControl"));
                ((XamlUserType)xamlType).Activator = Activate_47_Expander;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_47_Expander;
                ((XamlUserType)xamlType).AddMemberName("Header");
                ((XamlUserType)xamlType).AddMemberName("ExpandDirection");
                ((XamlUserType)xamlType).AddMemberName("HeaderTemplate");
                ((XamlUserType)xamlType).AddMemberName("HeaderTemplateSelector");
                ((XamlUserType)xamlType).AddMemberName("IsExpanded");
                ((XamlUserType)xamlType).AddMemberName("TemplateSettings");
                break;
            case 48: // Microsoft.UI.Xaml.Controls.ContentControl
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 49: // Microsoft.UI.Xaml.Controls.ExpandDirection
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_49_ExpandDirection;
                ((XamlUserType)xamlType).AddEnumValue("Down", global::Microsoft.UI.Xaml.Controls.ExpandDirection.Down);
                ((XamlUserType)xamlType).AddEnumValue("Up", global::Microsoft.UI.Xaml.Controls.ExpandDirection.Up);
                break;
            case 50: // System.Enum
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_50_Enum;
                break;
            case 51: // System.ValueType
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_51_ValueType;
                break;
            case 52: // Microsoft.UI.Xaml.Controls.ExpanderTemplateSettings
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_52_ExpanderTemplateSettings;
                ((XamlUserType)xamlType).SetIsReturnTypeStub();
                break;
            case 53: // Loom.Companion.Controls.SettingsPage
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                ((XamlUserType)xamlType).Activator = Activate_53_SettingsPage;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_53_SettingsPage;
                ((XamlUserType)xamlType).AddMemberName("Catalog");
                ((XamlUserType)xamlType).AddMemberName("StandingGrants");
                ((XamlUserType)xamlType).AddMemberName("SetGrantCommand");
                ((XamlUserType)xamlType).AddMemberName("BackCommand");
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 54: // Loom.Companion.Core.Permissions.PermissionsCatalog
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_54_PermissionsCatalog;
                ((XamlUserType)xamlType).SetIsReturnTypeStub();
                break;
            case 55: // System.Collections.Generic.IReadOnlyDictionary<String, String>
                xamlType = new XamlUserType(this, typeName, type, null);
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_55_IReadOnlyDictionary;
                ((XamlUserType)xamlType).SetIsReturnTypeStub();
                break;
            case 56: // Loom.Companion.Controls.ToolActivityRow
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                ((XamlUserType)xamlType).Activator = Activate_56_ToolActivityRow;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_56_ToolActivityRow;
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 57: // Loom.Companion.Controls.UnsupportedSurface
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                ((XamlUserType)xamlType).Activator = Activate_57_UnsupportedSurface;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_57_UnsupportedSurface;
                ((XamlUserType)xamlType).AddMemberName("Message");
                ((XamlUserType)xamlType).AddMemberName("CompanionVersion");
                ((XamlUserType)xamlType).SetIsLocalType();
                break;
            case 58: // Microsoft.UI.Xaml.Controls.TreeViewNode
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                ((XamlUserType)xamlType).Activator = Activate_58_TreeViewNode;
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_58_TreeViewNode;
                ((XamlUserType)xamlType).AddMemberName("Children");
                ((XamlUserType)xamlType).AddMemberName("Content");
                ((XamlUserType)xamlType).AddMemberName("Depth");
                ((XamlUserType)xamlType).AddMemberName("HasChildren");
                ((XamlUserType)xamlType).AddMemberName("HasUnrealizedChildren");
                ((XamlUserType)xamlType).AddMemberName("IsExpanded");
                ((XamlUserType)xamlType).AddMemberName("Parent");
                ((XamlUserType)xamlType).SetIsBindable();
                break;
            case 59: // System.Collections.Generic.IList<Microsoft.UI.Xaml.Controls.TreeViewNode>
                xamlType = new XamlUserType(this, typeName, type, null);
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_59_IList;
                ((XamlUserType)xamlType).CollectionAdd = VectorAdd_59_IList;
                ((XamlUserType)xamlType).SetIsReturnTypeStub();
                break;
            }
            return xamlType;
        }

        private List<Microsoft.UI.Xaml.Markup.IXamlMetadataProvider> OtherProviders
        {
            get
            {
                if(_otherProviders == null)
                {
                    List<Microsoft.UI.Xaml.Markup.IXamlMetadataProvider> otherProviders = new List<Microsoft.UI.Xaml.Markup.IXamlMetadataProvider>();
                    Microsoft.UI.Xaml.Markup.IXamlMetadataProvider xmp;
                    xmp = new global::Microsoft.UI.Xaml.XamlTypeInfo.XamlControlsXamlMetaDataProvider();
                    otherProviders.Add(xmp);
                    xmp = new global::CommunityToolkit.WinUI.Controls.SettingsControlsRns.CommunityToolkit_WinUI_Controls_SettingsControls_XamlTypeInfo.XamlMetaDataProvider();
                    otherProviders.Add(xmp);
                    _otherProviders = otherProviders;
                }
                return _otherProviders;
            }
        }

        private IXamlType CheckOtherMetadataProvidersForName(string typeName)
        {
            IXamlType xamlType = null;
            IXamlType fallbackType = null;
            foreach (Microsoft.UI.Xaml.Markup.IXamlMetadataProvider xmp in OtherProviders)
            {
                xamlType = xmp.GetXamlType(typeName);
                if (xamlType != null)
                {
                    if (xamlType.IsConstructible)
                    {
                        return xamlType;
                    }
                    else
                    {
                        fallbackType = xamlType;
                    }
                }
            }
            return fallbackType;
        }
        
        private IXamlType CheckOtherMetadataProvidersForType(Type type)
        {
            IXamlType xamlType = null;
            IXamlType fallbackType = null;
            foreach (Microsoft.UI.Xaml.Markup.IXamlMetadataProvider xmp in OtherProviders)
            {
                xamlType = xmp.GetXamlType(type);
                if (xamlType != null)
                {
                    if (xamlType.IsConstructible)
                    {
                        return xamlType;
                    }
                    else
                    {
                        fallbackType = xamlType;
                    }
                }
            }
            return fallbackType;
        }

        private object get_0_TranscriptItemTemplateSelector_Permission(object instance)
        {
            return ((global::Loom.Companion.Controls.TranscriptItemTemplateSelector)instance).Permission;
        }
        private void set_0_TranscriptItemTemplateSelector_Permission(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.TranscriptItemTemplateSelector)instance).Permission = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        private object get_1_TranscriptItemTemplateSelector_Banner(object instance)
        {
            return ((global::Loom.Companion.Controls.TranscriptItemTemplateSelector)instance).Banner;
        }
        private void set_1_TranscriptItemTemplateSelector_Banner(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.TranscriptItemTemplateSelector)instance).Banner = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        private object get_2_TranscriptItemTemplateSelector_Narration(object instance)
        {
            return ((global::Loom.Companion.Controls.TranscriptItemTemplateSelector)instance).Narration;
        }
        private void set_2_TranscriptItemTemplateSelector_Narration(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.TranscriptItemTemplateSelector)instance).Narration = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        private object get_3_TranscriptItemTemplateSelector_PlanCard(object instance)
        {
            return ((global::Loom.Companion.Controls.TranscriptItemTemplateSelector)instance).PlanCard;
        }
        private void set_3_TranscriptItemTemplateSelector_PlanCard(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.TranscriptItemTemplateSelector)instance).PlanCard = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        private object get_4_TranscriptItemTemplateSelector_WorkingLog(object instance)
        {
            return ((global::Loom.Companion.Controls.TranscriptItemTemplateSelector)instance).WorkingLog;
        }
        private void set_4_TranscriptItemTemplateSelector_WorkingLog(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.TranscriptItemTemplateSelector)instance).WorkingLog = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        private object get_5_TranscriptItemTemplateSelector_Summary(object instance)
        {
            return ((global::Loom.Companion.Controls.TranscriptItemTemplateSelector)instance).Summary;
        }
        private void set_5_TranscriptItemTemplateSelector_Summary(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.TranscriptItemTemplateSelector)instance).Summary = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        private object get_6_TranscriptItemTemplateSelector_UserMessage(object instance)
        {
            return ((global::Loom.Companion.Controls.TranscriptItemTemplateSelector)instance).UserMessage;
        }
        private void set_6_TranscriptItemTemplateSelector_UserMessage(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.TranscriptItemTemplateSelector)instance).UserMessage = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        private object get_7_PermissionCard_AnswerCommand(object instance)
        {
            return ((global::Loom.Companion.Controls.PermissionCard)instance).AnswerCommand;
        }
        private void set_7_PermissionCard_AnswerCommand(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.PermissionCard)instance).AnswerCommand = (global::System.Windows.Input.ICommand) Value;
        }
        private object get_8_PermissionCard_Request(object instance)
        {
            return ((global::Loom.Companion.Controls.PermissionCard)instance).Request;
        }
        private void set_8_PermissionCard_Request(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.PermissionCard)instance).Request = Value;
        }
        private object get_9_InlineBanner_Banner(object instance)
        {
            return ((global::Loom.Companion.Controls.InlineBanner)instance).Banner;
        }
        private void set_9_InlineBanner_Banner(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.InlineBanner)instance).Banner = (global::Loom.Companion.Core.Transcript.BannerItem) Value;
        }
        private object get_10_InlineBanner_RetryCommand(object instance)
        {
            return ((global::Loom.Companion.Controls.InlineBanner)instance).RetryCommand;
        }
        private void set_10_InlineBanner_RetryCommand(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.InlineBanner)instance).RetryCommand = (global::System.Windows.Input.ICommand) Value;
        }
        private object get_11_InlineBanner_DismissCommand(object instance)
        {
            return ((global::Loom.Companion.Controls.InlineBanner)instance).DismissCommand;
        }
        private void set_11_InlineBanner_DismissCommand(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.InlineBanner)instance).DismissCommand = (global::System.Windows.Input.ICommand) Value;
        }
        private object get_12_ContentPartsPresenter_Parts(object instance)
        {
            return ((global::Loom.Companion.Controls.ContentPartsPresenter)instance).Parts;
        }
        private void set_12_ContentPartsPresenter_Parts(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.ContentPartsPresenter)instance).Parts = (global::System.Collections.Generic.IReadOnlyList<global::Loom.Companion.Core.Protocol.ContentPart>) Value;
        }
        private object get_13_ProgressBar_IsIndeterminate(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.ProgressBar)instance).IsIndeterminate;
        }
        private void set_13_ProgressBar_IsIndeterminate(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressBar)instance).IsIndeterminate = (bool) Value;
        }
        private object get_14_ProgressBar_ShowError(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.ProgressBar)instance).ShowError;
        }
        private void set_14_ProgressBar_ShowError(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressBar)instance).ShowError = (bool) Value;
        }
        private object get_15_ProgressBar_ShowPaused(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.ProgressBar)instance).ShowPaused;
        }
        private void set_15_ProgressBar_ShowPaused(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressBar)instance).ShowPaused = (bool) Value;
        }
        private object get_16_ProgressBar_TemplateSettings(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.ProgressBar)instance).TemplateSettings;
        }
        private object get_17_ProgressRing_IsActive(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).IsActive;
        }
        private void set_17_ProgressRing_IsActive(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).IsActive = (bool) Value;
        }
        private object get_18_ProgressRing_IsIndeterminate(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).IsIndeterminate;
        }
        private void set_18_ProgressRing_IsIndeterminate(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).IsIndeterminate = (bool) Value;
        }
        private object get_19_ProgressRing_Maximum(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Maximum;
        }
        private void set_19_ProgressRing_Maximum(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Maximum = (double) Value;
        }
        private object get_20_ProgressRing_Minimum(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Minimum;
        }
        private void set_20_ProgressRing_Minimum(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Minimum = (double) Value;
        }
        private object get_21_ProgressRing_TemplateSettings(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).TemplateSettings;
        }
        private object get_22_ProgressRing_Value(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Value;
        }
        private void set_22_ProgressRing_Value(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Value = (double) Value;
        }
        private object get_23_PersonPicture_BadgeGlyph(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).BadgeGlyph;
        }
        private void set_23_PersonPicture_BadgeGlyph(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).BadgeGlyph = (string) Value;
        }
        private object get_24_PersonPicture_BadgeImageSource(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).BadgeImageSource;
        }
        private void set_24_PersonPicture_BadgeImageSource(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).BadgeImageSource = (global::Microsoft.UI.Xaml.Media.ImageSource) Value;
        }
        private object get_25_PersonPicture_BadgeNumber(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).BadgeNumber;
        }
        private void set_25_PersonPicture_BadgeNumber(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).BadgeNumber = (int) Value;
        }
        private object get_26_PersonPicture_BadgeText(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).BadgeText;
        }
        private void set_26_PersonPicture_BadgeText(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).BadgeText = (string) Value;
        }
        private object get_27_PersonPicture_Contact(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).Contact;
        }
        private void set_27_PersonPicture_Contact(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).Contact = (global::Windows.ApplicationModel.Contacts.Contact) Value;
        }
        private object get_28_PersonPicture_DisplayName(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).DisplayName;
        }
        private void set_28_PersonPicture_DisplayName(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).DisplayName = (string) Value;
        }
        private object get_29_PersonPicture_Initials(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).Initials;
        }
        private void set_29_PersonPicture_Initials(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).Initials = (string) Value;
        }
        private object get_30_PersonPicture_IsGroup(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).IsGroup;
        }
        private void set_30_PersonPicture_IsGroup(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).IsGroup = (bool) Value;
        }
        private object get_31_PersonPicture_PreferSmallImage(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).PreferSmallImage;
        }
        private void set_31_PersonPicture_PreferSmallImage(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).PreferSmallImage = (bool) Value;
        }
        private object get_32_PersonPicture_ProfilePicture(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).ProfilePicture;
        }
        private void set_32_PersonPicture_ProfilePicture(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).ProfilePicture = (global::Microsoft.UI.Xaml.Media.ImageSource) Value;
        }
        private object get_33_PersonPicture_TemplateSettings(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.PersonPicture)instance).TemplateSettings;
        }
        private object get_34_CodeBlock_Code(object instance)
        {
            return ((global::Loom.Companion.Controls.CodeBlock)instance).Code;
        }
        private void set_34_CodeBlock_Code(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.CodeBlock)instance).Code = (string) Value;
        }
        private object get_35_CodeBlock_CodeLanguage(object instance)
        {
            return ((global::Loom.Companion.Controls.CodeBlock)instance).CodeLanguage;
        }
        private void set_35_CodeBlock_CodeLanguage(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.CodeBlock)instance).CodeLanguage = (string) Value;
        }
        private object get_36_CodeBlock_Label(object instance)
        {
            return ((global::Loom.Companion.Controls.CodeBlock)instance).Label;
        }
        private void set_36_CodeBlock_Label(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.CodeBlock)instance).Label = (string) Value;
        }
        private object get_37_CodeBlock_Header(object instance)
        {
            return ((global::Loom.Companion.Controls.CodeBlock)instance).Header;
        }
        private void set_37_CodeBlock_Header(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.CodeBlock)instance).Header = (string) Value;
        }
        private object get_38_CodeBlock_MaxCodeHeight(object instance)
        {
            return ((global::Loom.Companion.Controls.CodeBlock)instance).MaxCodeHeight;
        }
        private void set_38_CodeBlock_MaxCodeHeight(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.CodeBlock)instance).MaxCodeHeight = (double) Value;
        }
        private object get_39_EmbeddedImage_Base64Data(object instance)
        {
            return ((global::Loom.Companion.Controls.EmbeddedImage)instance).Base64Data;
        }
        private void set_39_EmbeddedImage_Base64Data(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.EmbeddedImage)instance).Base64Data = (string) Value;
        }
        private object get_40_EmbeddedImage_Caption(object instance)
        {
            return ((global::Loom.Companion.Controls.EmbeddedImage)instance).Caption;
        }
        private void set_40_EmbeddedImage_Caption(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.EmbeddedImage)instance).Caption = (string) Value;
        }
        private object get_41_StepOutputTemplateSelector_Permission(object instance)
        {
            return ((global::Loom.Companion.Controls.StepOutputTemplateSelector)instance).Permission;
        }
        private void set_41_StepOutputTemplateSelector_Permission(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.StepOutputTemplateSelector)instance).Permission = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        private object get_42_StepOutputTemplateSelector_Content(object instance)
        {
            return ((global::Loom.Companion.Controls.StepOutputTemplateSelector)instance).Content;
        }
        private void set_42_StepOutputTemplateSelector_Content(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.StepOutputTemplateSelector)instance).Content = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        private object get_43_StepOutputTemplateSelector_ToolGroup(object instance)
        {
            return ((global::Loom.Companion.Controls.StepOutputTemplateSelector)instance).ToolGroup;
        }
        private void set_43_StepOutputTemplateSelector_ToolGroup(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.StepOutputTemplateSelector)instance).ToolGroup = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        private object get_44_Expander_Header(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.Expander)instance).Header;
        }
        private void set_44_Expander_Header(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.Expander)instance).Header = (object) Value;
        }
        private object get_45_Expander_ExpandDirection(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.Expander)instance).ExpandDirection;
        }
        private void set_45_Expander_ExpandDirection(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.Expander)instance).ExpandDirection = (global::Microsoft.UI.Xaml.Controls.ExpandDirection) Value;
        }
        private object get_46_Expander_HeaderTemplate(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.Expander)instance).HeaderTemplate;
        }
        private void set_46_Expander_HeaderTemplate(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.Expander)instance).HeaderTemplate = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        private object get_47_Expander_HeaderTemplateSelector(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.Expander)instance).HeaderTemplateSelector;
        }
        private void set_47_Expander_HeaderTemplateSelector(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.Expander)instance).HeaderTemplateSelector = (global::Microsoft.UI.Xaml.Controls.DataTemplateSelector) Value;
        }
        private object get_48_Expander_IsExpanded(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.Expander)instance).IsExpanded;
        }
        private void set_48_Expander_IsExpanded(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.Expander)instance).IsExpanded = (bool) Value;
        }
        private object get_49_Expander_TemplateSettings(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.Expander)instance).TemplateSettings;
        }
        private object get_50_SettingsPage_Catalog(object instance)
        {
            return ((global::Loom.Companion.Controls.SettingsPage)instance).Catalog;
        }
        private void set_50_SettingsPage_Catalog(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.SettingsPage)instance).Catalog = (global::Loom.Companion.Core.Permissions.PermissionsCatalog) Value;
        }
        private object get_51_SettingsPage_StandingGrants(object instance)
        {
            return ((global::Loom.Companion.Controls.SettingsPage)instance).StandingGrants;
        }
        private void set_51_SettingsPage_StandingGrants(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.SettingsPage)instance).StandingGrants = (global::System.Collections.Generic.IReadOnlyDictionary<string, string>) Value;
        }
        private object get_52_SettingsPage_SetGrantCommand(object instance)
        {
            return ((global::Loom.Companion.Controls.SettingsPage)instance).SetGrantCommand;
        }
        private void set_52_SettingsPage_SetGrantCommand(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.SettingsPage)instance).SetGrantCommand = (global::System.Windows.Input.ICommand) Value;
        }
        private object get_53_SettingsPage_BackCommand(object instance)
        {
            return ((global::Loom.Companion.Controls.SettingsPage)instance).BackCommand;
        }
        private void set_53_SettingsPage_BackCommand(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.SettingsPage)instance).BackCommand = (global::System.Windows.Input.ICommand) Value;
        }
        private object get_54_UnsupportedSurface_Message(object instance)
        {
            return ((global::Loom.Companion.Controls.UnsupportedSurface)instance).Message;
        }
        private void set_54_UnsupportedSurface_Message(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.UnsupportedSurface)instance).Message = (string) Value;
        }
        private object get_55_UnsupportedSurface_CompanionVersion(object instance)
        {
            return ((global::Loom.Companion.Controls.UnsupportedSurface)instance).CompanionVersion;
        }
        private void set_55_UnsupportedSurface_CompanionVersion(object instance, object Value)
        {
            ((global::Loom.Companion.Controls.UnsupportedSurface)instance).CompanionVersion = (string) Value;
        }
        private object get_56_TreeViewNode_Children(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance).Children;
        }
        private object get_57_TreeViewNode_Content(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance).Content;
        }
        private void set_57_TreeViewNode_Content(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance).Content = (object) Value;
        }
        private object get_58_TreeViewNode_Depth(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance).Depth;
        }
        private object get_59_TreeViewNode_HasChildren(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance).HasChildren;
        }
        private object get_60_TreeViewNode_HasUnrealizedChildren(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance).HasUnrealizedChildren;
        }
        private void set_60_TreeViewNode_HasUnrealizedChildren(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance).HasUnrealizedChildren = (bool) Value;
        }
        private object get_61_TreeViewNode_IsExpanded(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance).IsExpanded;
        }
        private void set_61_TreeViewNode_IsExpanded(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance).IsExpanded = (bool) Value;
        }
        private object get_62_TreeViewNode_Parent(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance).Parent;
        }
        
        private IXamlMember CreateXamlMember(string longMemberName)
        {
            XamlMember xamlMember = null;
            XamlUserType xamlUserType;
            switch (longMemberName)
            {
            case "Loom.Companion.Controls.TranscriptItemTemplateSelector.Permission":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.TranscriptItemTemplateSelector");
                xamlMember = new XamlMember(this, "Permission", "Microsoft.UI.Xaml.DataTemplate");
                xamlMember.Getter = get_0_TranscriptItemTemplateSelector_Permission;
                xamlMember.Setter = set_0_TranscriptItemTemplateSelector_Permission;
                break;
            case "Loom.Companion.Controls.TranscriptItemTemplateSelector.Banner":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.TranscriptItemTemplateSelector");
                xamlMember = new XamlMember(this, "Banner", "Microsoft.UI.Xaml.DataTemplate");
                xamlMember.Getter = get_1_TranscriptItemTemplateSelector_Banner;
                xamlMember.Setter = set_1_TranscriptItemTemplateSelector_Banner;
                break;
            case "Loom.Companion.Controls.TranscriptItemTemplateSelector.Narration":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.TranscriptItemTemplateSelector");
                xamlMember = new XamlMember(this, "Narration", "Microsoft.UI.Xaml.DataTemplate");
                xamlMember.Getter = get_2_TranscriptItemTemplateSelector_Narration;
                xamlMember.Setter = set_2_TranscriptItemTemplateSelector_Narration;
                break;
            case "Loom.Companion.Controls.TranscriptItemTemplateSelector.PlanCard":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.TranscriptItemTemplateSelector");
                xamlMember = new XamlMember(this, "PlanCard", "Microsoft.UI.Xaml.DataTemplate");
                xamlMember.Getter = get_3_TranscriptItemTemplateSelector_PlanCard;
                xamlMember.Setter = set_3_TranscriptItemTemplateSelector_PlanCard;
                break;
            case "Loom.Companion.Controls.TranscriptItemTemplateSelector.WorkingLog":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.TranscriptItemTemplateSelector");
                xamlMember = new XamlMember(this, "WorkingLog", "Microsoft.UI.Xaml.DataTemplate");
                xamlMember.Getter = get_4_TranscriptItemTemplateSelector_WorkingLog;
                xamlMember.Setter = set_4_TranscriptItemTemplateSelector_WorkingLog;
                break;
            case "Loom.Companion.Controls.TranscriptItemTemplateSelector.Summary":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.TranscriptItemTemplateSelector");
                xamlMember = new XamlMember(this, "Summary", "Microsoft.UI.Xaml.DataTemplate");
                xamlMember.Getter = get_5_TranscriptItemTemplateSelector_Summary;
                xamlMember.Setter = set_5_TranscriptItemTemplateSelector_Summary;
                break;
            case "Loom.Companion.Controls.TranscriptItemTemplateSelector.UserMessage":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.TranscriptItemTemplateSelector");
                xamlMember = new XamlMember(this, "UserMessage", "Microsoft.UI.Xaml.DataTemplate");
                xamlMember.Getter = get_6_TranscriptItemTemplateSelector_UserMessage;
                xamlMember.Setter = set_6_TranscriptItemTemplateSelector_UserMessage;
                break;
            case "Loom.Companion.Controls.PermissionCard.AnswerCommand":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.PermissionCard");
                xamlMember = new XamlMember(this, "AnswerCommand", "System.Windows.Input.ICommand");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_7_PermissionCard_AnswerCommand;
                xamlMember.Setter = set_7_PermissionCard_AnswerCommand;
                break;
            case "Loom.Companion.Controls.PermissionCard.Request":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.PermissionCard");
                xamlMember = new XamlMember(this, "Request", "Object");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_8_PermissionCard_Request;
                xamlMember.Setter = set_8_PermissionCard_Request;
                break;
            case "Loom.Companion.Controls.InlineBanner.Banner":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.InlineBanner");
                xamlMember = new XamlMember(this, "Banner", "Loom.Companion.Core.Transcript.BannerItem");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_9_InlineBanner_Banner;
                xamlMember.Setter = set_9_InlineBanner_Banner;
                break;
            case "Loom.Companion.Controls.InlineBanner.RetryCommand":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.InlineBanner");
                xamlMember = new XamlMember(this, "RetryCommand", "System.Windows.Input.ICommand");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_10_InlineBanner_RetryCommand;
                xamlMember.Setter = set_10_InlineBanner_RetryCommand;
                break;
            case "Loom.Companion.Controls.InlineBanner.DismissCommand":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.InlineBanner");
                xamlMember = new XamlMember(this, "DismissCommand", "System.Windows.Input.ICommand");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_11_InlineBanner_DismissCommand;
                xamlMember.Setter = set_11_InlineBanner_DismissCommand;
                break;
            case "Loom.Companion.Controls.ContentPartsPresenter.Parts":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.ContentPartsPresenter");
                xamlMember = new XamlMember(this, "Parts", "System.Collections.Generic.IReadOnlyList`1<Loom.Companion.Core.Protocol.ContentPart>");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_12_ContentPartsPresenter_Parts;
                xamlMember.Setter = set_12_ContentPartsPresenter_Parts;
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressBar.IsIndeterminate":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressBar");
                xamlMember = new XamlMember(this, "IsIndeterminate", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_13_ProgressBar_IsIndeterminate;
                xamlMember.Setter = set_13_ProgressBar_IsIndeterminate;
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressBar.ShowError":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressBar");
                xamlMember = new XamlMember(this, "ShowError", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_14_ProgressBar_ShowError;
                xamlMember.Setter = set_14_ProgressBar_ShowError;
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressBar.ShowPaused":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressBar");
                xamlMember = new XamlMember(this, "ShowPaused", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_15_ProgressBar_ShowPaused;
                xamlMember.Setter = set_15_ProgressBar_ShowPaused;
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressBar.TemplateSettings":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressBar");
                xamlMember = new XamlMember(this, "TemplateSettings", "Microsoft.UI.Xaml.Controls.ProgressBarTemplateSettings");
                xamlMember.Getter = get_16_ProgressBar_TemplateSettings;
                xamlMember.SetIsReadOnly();
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressRing.IsActive":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");
                xamlMember = new XamlMember(this, "IsActive", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_17_ProgressRing_IsActive;
                xamlMember.Setter = set_17_ProgressRing_IsActive;
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressRing.IsIndeterminate":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");
                xamlMember = new XamlMember(this, "IsIndeterminate", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_18_ProgressRing_IsIndeterminate;
                xamlMember.Setter = set_18_ProgressRing_IsIndeterminate;
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressRing.Maximum":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");
                xamlMember = new XamlMember(this, "Maximum", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_19_ProgressRing_Maximum;
                xamlMember.Setter = set_19_ProgressRing_Maximum;
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressRing.Minimum":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");
                xamlMember = new XamlMember(this, "Minimum", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_20_ProgressRing_Minimum;
                xamlMember.Setter = set_20_ProgressRing_Minimum;
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressRing.TemplateSettings":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");
                xamlMember = new XamlMember(this, "TemplateSettings", "Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings");
                xamlMember.Getter = get_21_ProgressRing_TemplateSettings;
                xamlMember.SetIsReadOnly();
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressRing.Value":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");
                xamlMember = new XamlMember(this, "Value", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_22_ProgressRing_Value;
                xamlMember.Setter = set_22_ProgressRing_Value;
                break;
            case "Microsoft.UI.Xaml.Controls.PersonPicture.BadgeGlyph":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.PersonPicture");
                xamlMember = new XamlMember(this, "BadgeGlyph", "String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_23_PersonPicture_BadgeGlyph;
                xamlMember.Setter = set_23_PersonPicture_BadgeGlyph;
                break;
            case "Microsoft.UI.Xaml.Controls.PersonPicture.BadgeImageSource":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.PersonPicture");
                xamlMember = new XamlMember(this, "BadgeImageSource", "Microsoft.UI.Xaml.Media.ImageSource");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_24_PersonPicture_BadgeImageSource;
                xamlMember.Setter = set_24_PersonPicture_BadgeImageSource;
                break;
            case "Microsoft.UI.Xaml.Controls.PersonPicture.BadgeNumber":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.PersonPicture");
                xamlMember = new XamlMember(this, "BadgeNumber", "Int32");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_25_PersonPicture_BadgeNumber;
                xamlMember.Setter = set_25_PersonPicture_BadgeNumber;
                break;
            case "Microsoft.UI.Xaml.Controls.PersonPicture.BadgeText":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.PersonPicture");
                xamlMember = new XamlMember(this, "BadgeText", "String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_26_PersonPicture_BadgeText;
                xamlMember.Setter = set_26_PersonPicture_BadgeText;
                break;
            case "Microsoft.UI.Xaml.Controls.PersonPicture.Contact":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.PersonPicture");
                xamlMember = new XamlMember(this, "Contact", "Windows.ApplicationModel.Contacts.Contact");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_27_PersonPicture_Contact;
                xamlMember.Setter = set_27_PersonPicture_Contact;
                break;
            case "Microsoft.UI.Xaml.Controls.PersonPicture.DisplayName":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.PersonPicture");
                xamlMember = new XamlMember(this, "DisplayName", "String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_28_PersonPicture_DisplayName;
                xamlMember.Setter = set_28_PersonPicture_DisplayName;
                break;
            case "Microsoft.UI.Xaml.Controls.PersonPicture.Initials":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.PersonPicture");
                xamlMember = new XamlMember(this, "Initials", "String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_29_PersonPicture_Initials;
                xamlMember.Setter = set_29_PersonPicture_Initials;
                break;
            case "Microsoft.UI.Xaml.Controls.PersonPicture.IsGroup":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.PersonPicture");
                xamlMember = new XamlMember(this, "IsGroup", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_30_PersonPicture_IsGroup;
                xamlMember.Setter = set_30_PersonPicture_IsGroup;
                break;
            case "Microsoft.UI.Xaml.Controls.PersonPicture.PreferSmallImage":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.PersonPicture");
                xamlMember = new XamlMember(this, "PreferSmallImage", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_31_PersonPicture_PreferSmallImage;
                xamlMember.Setter = set_31_PersonPicture_PreferSmallImage;
                break;
            case "Microsoft.UI.Xaml.Controls.PersonPicture.ProfilePicture":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.PersonPicture");
                xamlMember = new XamlMember(this, "ProfilePicture", "Microsoft.UI.Xaml.Media.ImageSource");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_32_PersonPicture_ProfilePicture;
                xamlMember.Setter = set_32_PersonPicture_ProfilePicture;
                break;
            case "Microsoft.UI.Xaml.Controls.PersonPicture.TemplateSettings":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.PersonPicture");
                xamlMember = new XamlMember(this, "TemplateSettings", "Microsoft.UI.Xaml.Controls.PersonPictureTemplateSettings");
                xamlMember.Getter = get_33_PersonPicture_TemplateSettings;
                xamlMember.SetIsReadOnly();
                break;
            case "Loom.Companion.Controls.CodeBlock.Code":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.CodeBlock");
                xamlMember = new XamlMember(this, "Code", "String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_34_CodeBlock_Code;
                xamlMember.Setter = set_34_CodeBlock_Code;
                break;
            case "Loom.Companion.Controls.CodeBlock.CodeLanguage":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.CodeBlock");
                xamlMember = new XamlMember(this, "CodeLanguage", "String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_35_CodeBlock_CodeLanguage;
                xamlMember.Setter = set_35_CodeBlock_CodeLanguage;
                break;
            case "Loom.Companion.Controls.CodeBlock.Label":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.CodeBlock");
                xamlMember = new XamlMember(this, "Label", "String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_36_CodeBlock_Label;
                xamlMember.Setter = set_36_CodeBlock_Label;
                break;
            case "Loom.Companion.Controls.CodeBlock.Header":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.CodeBlock");
                xamlMember = new XamlMember(this, "Header", "String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_37_CodeBlock_Header;
                xamlMember.Setter = set_37_CodeBlock_Header;
                break;
            case "Loom.Companion.Controls.CodeBlock.MaxCodeHeight":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.CodeBlock");
                xamlMember = new XamlMember(this, "MaxCodeHeight", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_38_CodeBlock_MaxCodeHeight;
                xamlMember.Setter = set_38_CodeBlock_MaxCodeHeight;
                break;
            case "Loom.Companion.Controls.EmbeddedImage.Base64Data":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.EmbeddedImage");
                xamlMember = new XamlMember(this, "Base64Data", "String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_39_EmbeddedImage_Base64Data;
                xamlMember.Setter = set_39_EmbeddedImage_Base64Data;
                break;
            case "Loom.Companion.Controls.EmbeddedImage.Caption":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.EmbeddedImage");
                xamlMember = new XamlMember(this, "Caption", "String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_40_EmbeddedImage_Caption;
                xamlMember.Setter = set_40_EmbeddedImage_Caption;
                break;
            case "Loom.Companion.Controls.StepOutputTemplateSelector.Permission":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.StepOutputTemplateSelector");
                xamlMember = new XamlMember(this, "Permission", "Microsoft.UI.Xaml.DataTemplate");
                xamlMember.Getter = get_41_StepOutputTemplateSelector_Permission;
                xamlMember.Setter = set_41_StepOutputTemplateSelector_Permission;
                break;
            case "Loom.Companion.Controls.StepOutputTemplateSelector.Content":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.StepOutputTemplateSelector");
                xamlMember = new XamlMember(this, "Content", "Microsoft.UI.Xaml.DataTemplate");
                xamlMember.Getter = get_42_StepOutputTemplateSelector_Content;
                xamlMember.Setter = set_42_StepOutputTemplateSelector_Content;
                break;
            case "Loom.Companion.Controls.StepOutputTemplateSelector.ToolGroup":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.StepOutputTemplateSelector");
                xamlMember = new XamlMember(this, "ToolGroup", "Microsoft.UI.Xaml.DataTemplate");
                xamlMember.Getter = get_43_StepOutputTemplateSelector_ToolGroup;
                xamlMember.Setter = set_43_StepOutputTemplateSelector_ToolGroup;
                break;
            case "Microsoft.UI.Xaml.Controls.Expander.Header":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander");
                xamlMember = new XamlMember(this, "Header", "Object");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_44_Expander_Header;
                xamlMember.Setter = set_44_Expander_Header;
                break;
            case "Microsoft.UI.Xaml.Controls.Expander.ExpandDirection":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander");
                xamlMember = new XamlMember(this, "ExpandDirection", "Microsoft.UI.Xaml.Controls.ExpandDirection");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_45_Expander_ExpandDirection;
                xamlMember.Setter = set_45_Expander_ExpandDirection;
                break;
            case "Microsoft.UI.Xaml.Controls.Expander.HeaderTemplate":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander");
                xamlMember = new XamlMember(this, "HeaderTemplate", "Microsoft.UI.Xaml.DataTemplate");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_46_Expander_HeaderTemplate;
                xamlMember.Setter = set_46_Expander_HeaderTemplate;
                break;
            case "Microsoft.UI.Xaml.Controls.Expander.HeaderTemplateSelector":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander");
                xamlMember = new XamlMember(this, "HeaderTemplateSelector", "Microsoft.UI.Xaml.Controls.DataTemplateSelector");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_47_Expander_HeaderTemplateSelector;
                xamlMember.Setter = set_47_Expander_HeaderTemplateSelector;
                break;
            case "Microsoft.UI.Xaml.Controls.Expander.IsExpanded":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander");
                xamlMember = new XamlMember(this, "IsExpanded", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_48_Expander_IsExpanded;
                xamlMember.Setter = set_48_Expander_IsExpanded;
                break;
            case "Microsoft.UI.Xaml.Controls.Expander.TemplateSettings":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander");
                xamlMember = new XamlMember(this, "TemplateSettings", "Microsoft.UI.Xaml.Controls.ExpanderTemplateSettings");
                xamlMember.Getter = get_49_Expander_TemplateSettings;
                xamlMember.SetIsReadOnly();
                break;
            case "Loom.Companion.Controls.SettingsPage.Catalog":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.SettingsPage");
                xamlMember = new XamlMember(this, "Catalog", "Loom.Companion.Core.Permissions.PermissionsCatalog");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_50_SettingsPage_Catalog;
                xamlMember.Setter = set_50_SettingsPage_Catalog;
                break;
            case "Loom.Companion.Controls.SettingsPage.StandingGrants":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.SettingsPage");
                xamlMember = new XamlMember(this, "StandingGrants", "System.Collections.Generic.IReadOnlyDictionary`2<String, String>");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_51_SettingsPage_StandingGrants;
                xamlMember.Setter = set_51_SettingsPage_StandingGrants;
                break;
            case "Loom.Companion.Controls.SettingsPage.SetGrantCommand":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.SettingsPage");
                xamlMember = new XamlMember(this, "SetGrantCommand", "System.Windows.Input.ICommand");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_52_SettingsPage_SetGrantCommand;
                xamlMember.Setter = set_52_SettingsPage_SetGrantCommand;
                break;
            case "Loom.Companion.Controls.SettingsPage.BackCommand":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.SettingsPage");
                xamlMember = new XamlMember(this, "BackCommand", "System.Windows.Input.ICommand");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_53_SettingsPage_BackCommand;
                xamlMember.Setter = set_53_SettingsPage_BackCommand;
                break;
            case "Loom.Companion.Controls.UnsupportedSurface.Message":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.UnsupportedSurface");
                xamlMember = new XamlMember(this, "Message", "String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_54_UnsupportedSurface_Message;
                xamlMember.Setter = set_54_UnsupportedSurface_Message;
                break;
            case "Loom.Companion.Controls.UnsupportedSurface.CompanionVersion":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Loom.Companion.Controls.UnsupportedSurface");
                xamlMember = new XamlMember(this, "CompanionVersion", "String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_55_UnsupportedSurface_CompanionVersion;
                xamlMember.Setter = set_55_UnsupportedSurface_CompanionVersion;
                break;
            case "Microsoft.UI.Xaml.Controls.TreeViewNode.Children":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");
                xamlMember = new XamlMember(this, "Children", "System.Collections.Generic.IList`1<Microsoft.UI.Xaml.Controls.TreeViewNode>");
                xamlMember.Getter = get_56_TreeViewNode_Children;
                xamlMember.SetIsReadOnly();
                break;
            case "Microsoft.UI.Xaml.Controls.TreeViewNode.Content":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");
                xamlMember = new XamlMember(this, "Content", "Object");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_57_TreeViewNode_Content;
                xamlMember.Setter = set_57_TreeViewNode_Content;
                break;
            case "Microsoft.UI.Xaml.Controls.TreeViewNode.Depth":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");
                xamlMember = new XamlMember(this, "Depth", "Int32");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_58_TreeViewNode_Depth;
                xamlMember.SetIsReadOnly();
                break;
            case "Microsoft.UI.Xaml.Controls.TreeViewNode.HasChildren":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");
                xamlMember = new XamlMember(this, "HasChildren", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_59_TreeViewNode_HasChildren;
                xamlMember.SetIsReadOnly();
                break;
            case "Microsoft.UI.Xaml.Controls.TreeViewNode.HasUnrealizedChildren":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");
                xamlMember = new XamlMember(this, "HasUnrealizedChildren", "Boolean");
                xamlMember.Getter = get_60_TreeViewNode_HasUnrealizedChildren;
                xamlMember.Setter = set_60_TreeViewNode_HasUnrealizedChildren;
                break;
            case "Microsoft.UI.Xaml.Controls.TreeViewNode.IsExpanded":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");
                xamlMember = new XamlMember(this, "IsExpanded", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_61_TreeViewNode_IsExpanded;
                xamlMember.Setter = set_61_TreeViewNode_IsExpanded;
                break;
            case "Microsoft.UI.Xaml.Controls.TreeViewNode.Parent":
                xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");
                xamlMember = new XamlMember(this, "Parent", "Microsoft.UI.Xaml.Controls.TreeViewNode");
                xamlMember.Getter = get_62_TreeViewNode_Parent;
                xamlMember.SetIsReadOnly();
                break;
            }
            return xamlMember;
        }

        private Dictionary<string, IXamlType> _xamlTypeCacheByName = new Dictionary<string, IXamlType>();
        private Dictionary<Type, IXamlType> _xamlTypeCacheByType = new Dictionary<Type, IXamlType>();
        private Dictionary<string, IXamlMember> _xamlMembers = new Dictionary<string, IXamlMember>();
    }
}
