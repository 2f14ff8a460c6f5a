/*
 * Hosts the coding editor: opening a .kon or .cuf file loads it into a ConfigFileService, the ID
 * read from it picks one of three parameter tables, and each table entry becomes a row whose value
 * is read from block 1. Picking an option or applying a tire circumference writes into the service
 * at once and redraws the hex byte strip. In that strip, bytes that differ from the snapshot taken
 * at open or save are highlighted. Saving rewrites the dirty rows, saves the file and retakes the
 * snapshot. _lastTable is set while the table is resolved, and it drives tire-row detection, tire
 * byte offsets and titles, so it must be set before any rows are built.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using MPS3Studio.Definitions;
using MPS3Studio.Models;
using MPS3Studio.Services;

namespace MPS3Studio.Views.Pages;

public partial class CodingView : UserControl
{
    /// <summary>
    /// The two string dictionaries swapped in and out of the application's merged resources when
    /// the language changes.
    /// </summary>
    private static readonly Uri RU_DICT_URI = new Uri("pack://application:,,,/Resources/Strings.ru.xaml", UriKind.Absolute);
    private static readonly Uri EN_DICT_URI = new Uri("pack://application:,,,/Resources/Strings.en.xaml", UriKind.Absolute);

    private enum UiLang
    {
        Ru,
        En,
    }

    /// <summary>Ячейка байта блока: текст и подсветка, если байт изменился относительно открытого файла.</summary>
    private sealed class ByteCell
    {
        public string Text { get; set; } = "";
        public bool IsDirty { get; set; }
    }

    /// <summary>
    /// Holds the loaded file; every read and write of block 1, the VIN, ID and CRC goes through
    /// this one instance.
    /// </summary>
    private readonly ConfigFileService _svc = new();
    private readonly ObservableCollection<ParameterRow> _rows = [];
    /// <summary>
    /// Filled once in the constructor by KonTables.PopulateTables; TryResolveKonDefs picks one of
    /// the three lists for each opened file.
    /// </summary>
    private readonly List<ParameterDefinition> _defsKon = [];
    private readonly List<ParameterDefinition> _defsKonEngine = [];
    private readonly List<ParameterDefinition> _defsCuf = [];
    /// <summary>
    /// The byte strip is split into a top line of bytes 1-45 and a bottom line for the rest; these
    /// four collections back those lines.
    /// </summary>
    private readonly ObservableCollection<string> _idxTop = [];
    private readonly ObservableCollection<string> _idxBottom = [];
    /// <summary>
    /// Cells are rebuilt on every refresh; ByteCell raises no change notifications, so editing a
    /// cell in place would not update the view.
    /// </summary>
    private readonly ObservableCollection<ByteCell> _valTop = [];
    private readonly ObservableCollection<ByteCell> _valBottom = [];
    /// <summary>
    /// Snapshot of decoded block 1 taken at open and after save; a byte is highlighted when the
    /// current block differs from it at the same position.
    /// </summary>
    private byte[] _baselineBlock1 = [];
    private UiLang _currentLang;
    /// <summary>
    /// Stays 0 until a file resolves to a table, which keeps ApplyUiLanguage from writing a table
    /// title before any file is open.
    /// </summary>
    private int _lastTable; // 1=kon, 2=cuf, 3=kon_engine
    /// <summary>
    /// Number of bytes and index headers shown; Open_Click sets it per table, and the default of 90
    /// fills both lines with 45 each.
    /// </summary>
    private int _visibleCount = 90;

    // «Tire circumference» — 16-битное число (мм) в двух байтах блока 1 (старший и младший байт).
    // Строка и смещения байтов зависят от таблицы: kon (строка 80, байты 30-31) и kon_engine (строка 8, байты 8-9).
    // Допустимый диапазон значения — 1000-3000 мм.
    private const int TIRE1_ROW_INDEX = 80;
    private const int TIRE1_BYTE_HI = 30;
    private const int TIRE1_BYTE_LO = 31;
    private const int TIRE3_ROW_INDEX = 8;
    private const int TIRE3_BYTE_HI = 8;
    private const int TIRE3_BYTE_LO = 9;
    private const int TIRE_MIN = 1000;
    private const int TIRE_MAX = 3000;

    /// <summary>
    /// Binds each collection to its control by name, then builds the default 90 index headers so
    /// the strip has headers before a file is opened.
    /// </summary>
    public CodingView()
    {
        InitializeComponent();
        if (FindName("GridParams") is DataGrid grid)
        {
            grid.ItemsSource = _rows;
        }

        if (FindName("Block1IndexRow1") is ItemsControl i1)
        {
            i1.ItemsSource = _idxTop;
        }

        if (FindName("Block1IndexRow2") is ItemsControl i2)
        {
            i2.ItemsSource = _idxBottom;
        }

        if (FindName("Block1ValueRow1") is ItemsControl v1)
        {
            v1.ItemsSource = _valTop;
        }

        if (FindName("Block1ValueRow2") is ItemsControl v2)
        {
            v2.ItemsSource = _valBottom;
        }

        RebuildIndexHeaders();

        KonTables.PopulateTables(_defsKon, _defsKonEngine, _defsCuf);

        // Any stored language other than "ru" starts the page in English.
        var initialLang = AppSettings.Language == "ru" ? UiLang.Ru : UiLang.En;
        ApplyUiLanguage(initialLang);
        RefreshUpdateChecksIndicator();
    }

    /// <summary>
    /// A row counts as the tire row only if its name matches and it sits at that table's tire
    /// index; cuf (table 2) therefore never has one.
    /// </summary>
    private bool IsTireRow(ParameterRow r)
    {
        return r != null && string.Equals(r.Name, "Tire circumference", StringComparison.OrdinalIgnoreCase)
            && ((_lastTable == 1 && r.Index == TIRE1_ROW_INDEX) || (_lastTable == 3 && r.Index == TIRE3_ROW_INDEX));
    }

    /// <summary>
    /// Any table other than 1 gets the kon_engine offsets; callers reach this only after IsTireRow
    /// has passed, so the table is then 1 or 3.
    /// </summary>
    private (int Hi, int Lo) TireOffsets() => _lastTable == 1 ? (TIRE1_BYTE_HI, TIRE1_BYTE_LO) : (TIRE3_BYTE_HI, TIRE3_BYTE_LO);

    /// <summary>
    /// Reads two single bytes (bit offset = byte index × 8, length 8) and joins them big-endian.
    /// For kon, byte 30 = 0x07 and byte 31 = 0x9E give 7 × 256 + 158 = 1950 mm.
    /// </summary>
    private int ReadTireMm()
    {
        var (hi, lo) = TireOffsets();
        int hiVal = _svc.ReadFieldFromBlock1(hi * 8, 8) & 0xFF;
        int loVal = _svc.ReadFieldFromBlock1(lo * 8, 8) & 0xFF;
        return (hiVal << 8) | loVal;
    }

    /// <summary>
    /// Clamps first, so 3500 is stored as 3000 and 800 as 1000. It then splits the value into its
    /// high and low byte (1950 → 0x07, 0x9E) and writes each through WriteFieldToBothBlocks.
    /// </summary>
    private void WriteTireMm(int mm)
    {
        var (hi, lo) = TireOffsets();
        mm = Math.Clamp(mm, TIRE_MIN, TIRE_MAX);
        _svc.WriteFieldToBothBlocks(hi * 8, 8, (mm >> 8) & 0xFF);
        _svc.WriteFieldToBothBlocks(lo * 8, 8, mm & 0xFF);
    }

    /// <summary>
    /// Numbers are 1-based labels. With kon's 88 bytes the top line gets 1-45 and the bottom 46-88;
    /// with kon_engine's 16 only 1-16 appear and the bottom line is empty.
    /// </summary>
    private void RebuildIndexHeaders()
    {
        _idxTop.Clear();
        _idxBottom.Clear();
        const int topCount = 45;
        int visTop = Math.Min(topCount, _visibleCount);
        for (int i = 1; i <= visTop; i++)
        {
            _idxTop.Add(i.ToString());
        }

        int visBottom = Math.Max(0, _visibleCount - topCount);
        for (int i = topCount + 1; i <= topCount + visBottom; i++)
        {
            _idxBottom.Add(i.ToString());
        }

    }

    /// <summary>
    /// Returns an empty string for an unknown table number or when the resource key is missing from
    /// the active dictionary.
    /// </summary>
    private string TitleForTable(int n)
    {
        var key = n switch
        {
            1 => "Title_Table1",
            2 => "Title_Table2",
            3 => "Title_Table3",
            4 => "Title_Table4",
            5 => "Title_Table5",
            6 => "Title_Table6",
            _ => string.Empty
        };

        return key != string.Empty ? Application.Current.TryFindResource(key) as string ?? string.Empty : string.Empty;
    }

    /// <summary>
    /// kon / cuf / kon_engine: только префиксы ВИН 8… и 1….
    /// </summary>
    private bool TryResolveKonDefs(string ecuId, out List<ParameterDefinition> defs, out string title)
    {
        // The out values are cleared first so that every false return leaves an empty list and
        // title; _lastTable changes only on success.
        defs = [];
        title = string.Empty;
        if (string.IsNullOrWhiteSpace(ecuId))
        {
            return false;
        }

        // Кириллица С (U+0421) → латинская C: частая опечатка в VIN
        var normalizedId = new string(ecuId.Select(ch => ch == '\u0421' ? 'C' : ch).ToArray()).ToUpperInvariant();
        // A file whose service title is "Custom Coding" accepts only the cuf table, so a value
        // starting with "1" is rejected here instead of falling through to kon_engine.
        if (string.Equals(_svc.TableTitle, "Custom Coding", StringComparison.OrdinalIgnoreCase))
        {
            if (normalizedId.StartsWith("8"))
            {
                defs = _defsCuf;
                _lastTable = 2;
                title = TitleForTable(_lastTable);
                return true;
            }

            return false;
        }

        // Example: "1ab23" becomes "1AB23", misses the "8" test, and resolves to kon_engine as
        // table 3.
        if (normalizedId.StartsWith("8"))
        {
            defs = _defsKon;
            _lastTable = 1;
            title = TitleForTable(_lastTable);
            return true;
        }

        if (normalizedId.StartsWith("1"))
        {
            defs = _defsKonEngine;
            _lastTable = 3;
            title = TitleForTable(_lastTable);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Refreshes the CRC text first, so a value row missing from the view still leaves the CRC
    /// current.
    /// </summary>
    private void UpdateBlockBars()
    {
        if (FindName("CrcText") is TextBlock crc)
        {
            crc.Text = _svc.ReadCrc();
        }

        if (FindName("Block1ValueRow1") is not ItemsControl || FindName("Block1ValueRow2") is not ItemsControl)
        {
            return;
        }

        _valTop.Clear();
        _valBottom.Clear();
        var b1 = _svc.GetDecodedBlock(1);
        // A length mismatch, such as the empty array before any file is opened, retakes the
        // snapshot from the current block, so no byte shows as changed.
        if (_baselineBlock1.Length != b1.Length)
        {
            _baselineBlock1 = (byte[])b1.Clone();
        }

        // Example for kon: b1 has at least 88 bytes, so vis = 88; the top line shows source bytes
        // 0-44 and the bottom line shows bytes 45-87.
        int vis = Math.Min(b1.Length, _visibleCount);
        int topCount = Math.Min(45, vis);
        for (int i = 0; i < topCount; i++)
        {
            // The bound check keeps a baseline shorter than the block from throwing; those extra
            // bytes are never marked.
            bool dirty = i < _baselineBlock1.Length && _baselineBlock1[i] != b1[i];
            _valTop.Add(new ByteCell { Text = b1[i].ToString("X2"), IsDirty = dirty });
        }

        int bottomCount = Math.Max(0, vis - 45);
        for (int i = 0; i < bottomCount; i++)
        {
            int src = 45 + i;
            bool dirty = src < _baselineBlock1.Length && _baselineBlock1[src] != b1[src];
            _valBottom.Add(new ByteCell { Text = b1[src].ToString("X2"), IsDirty = dirty });
        }
    }

    /// <summary>
    /// Dictionaries are swapped before any lookup below, so headers and titles come from the newly
    /// chosen language.
    /// </summary>
    private void ApplyUiLanguage(UiLang lang)
    {
        _currentLang = lang;
        SetLanguageResources(lang);

        // Обновляем заголовки в DataGrid (если есть колонки с видимыми заголовками)
        if (FindName("GridParams") is DataGrid grid && grid.Columns?.Count >= 3)
        {
            var headerParam = Application.Current.TryFindResource("GridHeader_Parameter");
            var headerValue = Application.Current.TryFindResource("GridHeader_Value");
            if (headerParam != null)
            {
                grid.Columns[1].Header = headerParam;
            }

            if (headerValue != null)
            {
                grid.Columns[2].Header = headerValue;
            }
        }

        // Обновляем заголовок таблицы
        if (_lastTable > 0 && FindName("TableTitleText") is TextBlock tableTitle)
        {
            tableTitle.Text = TitleForTable(_lastTable);
        }

        // Принудительно обновляем UI
        InvalidateVisual();
        UpdateLayout();
    }

    private void SetLanguageResources(UiLang lang)
    {
        var app = Application.Current;
        if (app?.Resources?.MergedDictionaries == null)
        {
            return;
        }

        var dictionaries = app.Resources.MergedDictionaries;
        // Walks backwards so RemoveAt does not shift entries that are still to be checked; any
        // earlier ru or en dictionary is dropped, leaving exactly one.
        for (int i = dictionaries.Count - 1; i >= 0; i--)
        {
            var src = dictionaries[i].Source?.OriginalString ?? "";
            if (src.EndsWith("Strings.ru.xaml", StringComparison.OrdinalIgnoreCase) ||
                src.EndsWith("Strings.en.xaml", StringComparison.OrdinalIgnoreCase))
            {
                dictionaries.RemoveAt(i);
            }
        }

        // Appended last, so for duplicate keys WPF resolves to this dictionary ahead of the merged
        // dictionaries added before it.
        dictionaries.Add(new ResourceDictionary
        {
            Source = lang == UiLang.Ru ? RU_DICT_URI : EN_DICT_URI,
        });
    }

    /// <summary>
    /// Supplies inline text for message boxes and for fallbacks when a resource key is missing.
    /// </summary>
    private string T(string ru, string en) => _currentLang == UiLang.Ru ? ru : en;

    private void GridParams_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (sender is not DataGrid grid || grid.SelectedItem is not ParameterRow row)
        {
            return;
        }

        if (FindName("ListOptions") is ListBox list)
        {
            list.ItemsSource = row.Options;
            // Preselects the option matching the pending value; if none matches, nothing is
            // selected, which is the usual case for a tire value in mm.
            list.SelectedItem = row.Options.FirstOrDefault(o => o.Value == row.PendingValue);
        }

        // Hiding the hint on each selection keeps an earlier invalid-input message from showing on
        // another row.
        if (FindName("TireCustomPanel") is FrameworkElement panel && FindName("TireInput") is TextBox tireInput && FindName("TireHint") is TextBlock tireHint)
        {
            if (IsTireRow(row))
            {
                panel.Visibility = Visibility.Visible;
                tireHint.Visibility = Visibility.Collapsed;
                // The box is filled from the two bytes now in the block, not from the row's
                // PendingValue.
                tireInput.Text = ReadTireMm().ToString();
            }
            else
            {
                panel.Visibility = Visibility.Collapsed;
                tireHint.Visibility = Visibility.Collapsed;
            }
        }
    }

    private void ListOptions_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (FindName("GridParams") is not DataGrid grid || grid.SelectedItem is not ParameterRow row)
        {
            return;
        }

        if (FindName("ListOptions") is not ListBox list)
        {
            return;
        }

        // A tire option is written as two bytes at the table's tire offsets, not through the row's
        // BitOffset and BitLength.
        if (IsTireRow(row) && list.SelectedItem is ParameterOption tireOpt)
        {
            int clamped = Math.Clamp(tireOpt.Value, TIRE_MIN, TIRE_MAX);
            WriteTireMm(clamped);
            row.PendingValue = clamped;
            UpdateBlockBars();
            return;
        }

        if (list.SelectedItem is ParameterOption opt)
        {
            row.PendingValue = opt.Value;
            // Writes at once so the byte strip shows the change; the save path writes the dirty
            // rows again before saving.
            _svc.WriteFieldToBothBlocks(row.BitOffset, row.BitLength, row.PendingValue);
            UpdateBlockBars();
        }
    }

    private void TireInput_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        // Rejects any typed text that holds a non-digit; with MaxLength 4 the box takes at most
        // four digits.
        e.Handled = !e.Text.All(char.IsDigit);
    }

    private void TireApplyBtn_Click(object sender, RoutedEventArgs e)
    {
        if (FindName("GridParams") is not DataGrid grid || grid.SelectedItem is not ParameterRow row || !IsTireRow(row))
        {
            return;
        }

        if (FindName("TireInput") is not TextBox inputBox)
        {
            return;
        }

        if (FindName("TireHint") is not TextBlock hintText)
        {
            return;
        }

        // Range is checked again here because the filtered input can still be out of range: "999"
        // parses but is rejected, and an empty box fails TryParse.
        if (!int.TryParse(inputBox.Text, out int mm) || mm < TIRE_MIN || mm > TIRE_MAX)
        {
            hintText.Text = Application.Current.TryFindResource("Tire_Invalid") as string ?? "Invalid value";
            hintText.Visibility = Visibility.Visible;
            return;
        }

        hintText.Visibility = Visibility.Collapsed;
        WriteTireMm(mm);
        row.PendingValue = mm;
        UpdateBlockBars();
    }

    /// <summary>
    /// Order matters: licence check, then file choice, and only then the unsaved-changes prompt, so
    /// cancelling the dialog never prompts or saves.
    /// </summary>
    private void Open_Click(object sender, RoutedEventArgs e)
    {
        if (!App.EnsureLicenseForProtectedOperation(Window.GetWindow(this) ?? Application.Current.MainWindow))
        {
            return;
        }

        var dlg = new OpenFileDialog { Filter = "Supported (*.kon;*.cuf)|*.kon;*.cuf" };
        if (dlg.ShowDialog() != true)
        {
            return;
        }

        var owner = Window.GetWindow(this) ?? Application.Current.MainWindow;
        if (!ConfirmPendingChanges(owner))
        {
            return;
        }

        try
        {
            _svc.Load(dlg.FileName);
            var vin = FindName("VinText") as TextBlock;
            var id = FindName("IdText") as TextBlock;
            var crc = FindName("CrcText") as TextBlock;
            var title = FindName("TableTitleText") as TextBlock;
            if (vin != null)
            {
                vin.Text = _svc.ReadVin();
            }

            if (id != null)
            {
                id.Text = _svc.ReadId();
            }

            if (crc != null)
            {
                crc.Text = _svc.ReadCrc();
            }

            // The ID shown in IdText, not the VIN, selects the parameter table.
            var ecuId = id?.Text ?? string.Empty;
            // When resolution fails, the file is already loaded in the service, so the old
            // file's rows, title and table are dropped and the strip shows the new file.
            if (!TryResolveKonDefs(ecuId, out var defs, out var _))
            {
                _rows.Clear();
                _lastTable = 0;
                if (title != null)
                {
                    title.Text = string.Empty;
                }

                _baselineBlock1 = _svc.GetDecodedBlock(1);
                UpdateBlockBars();
                MessageBox.Show(T("Данного блока нет в базе", "This ECU is not in the database"),
                    T("Сообщение", "Message"), MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            if (title != null)
            {
                title.Text = TitleForTable(_lastTable);
            }

            // Limits the byte strip to the bytes each table describes.
            _visibleCount = _lastTable switch
            {
                1 => 88,  // kon: строки 1-88
                2 => 41,  // cuf: строки 1-41
                3 => 16,  // kon_engine: строки 1-16
                _ => 90,
            };
            RebuildIndexHeaders();

            _rows.Clear();
            foreach (var pd in defs)
            {
                int v = _svc.ReadFieldFromBlock1(pd.BitOffset, pd.BitLength);
                var prow = new ParameterRow
                {
                    Index = pd.Index,
                    Name = pd.Name,
                    BitOffset = pd.BitOffset,
                    BitLength = pd.BitLength,
                };
                foreach (var o in pd.Options)
                {
                    prow.Options.Add(o);
                }

                // Current and pending start equal, so a freshly opened file has no dirty rows.
                prow.CurrentValue = v;
                prow.PendingValue = v;
                _rows.Add(prow);
            }

            // The generic field read is replaced by the 16-bit millimetre value built from the two
            // tire bytes.
            var tireRow = _rows.FirstOrDefault(r => IsTireRow(r));
            if (tireRow != null)
            {
                int mm = ReadTireMm();
                tireRow.CurrentValue = mm;
                tireRow.PendingValue = mm;
            }

            // The baseline is taken before the refresh, so every cell starts unhighlighted.
            _baselineBlock1 = _svc.GetDecodedBlock(1);
            UpdateBlockBars();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, T("Ошибка", "Error"), MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private void Save_Click(object sender, RoutedEventArgs e)
    {
        // The result is ignored; failures have already been shown in a message box by
        // TrySaveCurrentFile.
        TrySaveCurrentFile(Window.GetWindow(this) ?? Application.Current.MainWindow);
    }

    private void SaveAs_Click(object sender, RoutedEventArgs e)
    {
        var owner = Window.GetWindow(this) ?? Application.Current.MainWindow;
        // The licence is checked before the dialog and passed on as already checked, so the user
        // is not asked twice.
        if (!App.EnsureLicenseForProtectedOperation(owner))
        {
            return;
        }

        var dlg = new SaveFileDialog
        {
            Filter = "Supported (*.kon;*.cuf)|*.kon;*.cuf",
            FileName = string.IsNullOrEmpty(_svc.LoadedPath) ? "config.kon" : System.IO.Path.GetFileName(_svc.LoadedPath),
        };
        if (dlg.ShowDialog() != true)
        {
            return;
        }

        TrySaveCurrentFile(owner, dlg.FileName, licenseAlreadyChecked: true);
    }

    /// <summary>Если есть несохранённые изменения — спрашивает, сохранять ли их перед сменой файла.</summary>
    public bool ConfirmPendingChanges(Window owner)
    {
        // Returns true to let the caller go on: when nothing is dirty, when the user picks No, or
        // when Yes leads to a save that succeeds.
        if (!_rows.Any(row => row.IsDirty))
        {
            return true;
        }

        var title = Application.Current.TryFindResource("Unsaved_Title") as string ?? T("Несохранённые изменения", "Unsaved changes");
        var msgTemplate = Application.Current.TryFindResource("Unsaved_Message") as string
            ?? T("Сохранить изменения в файле «{0}»?", "Save changes to “{0}”?");
        // The file name fills the {0} placeholder in the prompt template.
        var fileName = System.IO.Path.GetFileName(_svc.LoadedPath);

        var result = MessageBox.Show(
            owner,
            string.Format(msgTemplate, fileName),
            title,
            MessageBoxButton.YesNoCancel,
            MessageBoxImage.Warning);

        // Cancel, or closing the box, yields false, and a failed save also yields false, so the
        // caller stops the file switch.
        return result switch
        {
            MessageBoxResult.Yes => TrySaveCurrentFile(owner),
            MessageBoxResult.No => true,
            _ => false,
        };
    }

    private bool TrySaveCurrentFile(Window owner, string? pathOverride = null, bool licenseAlreadyChecked = false)
    {
        // With no file loaded there is nothing to save, and true lets callers such as
        // ConfirmPendingChanges proceed.
        if (string.IsNullOrEmpty(_svc.LoadedPath))
        {
            return true;
        }

        if (!licenseAlreadyChecked && !App.EnsureLicenseForProtectedOperation(owner))
        {
            return false;
        }

        try
        {
            // Dirty rows are written again before saving so the block matches every pending value;
            // tire rows go through the two-byte path.
            foreach (var row in _rows.Where(row => row.IsDirty))
            {
                if (IsTireRow(row))
                {
                    WriteTireMm(row.PendingValue);
                }
                else
                {
                    _svc.WriteFieldToBothBlocks(row.BitOffset, row.BitLength, row.PendingValue);
                }
            }

            _svc.Save(pathOverride);
            // Done only after Save succeeds; an exception skips it, so rows stay dirty and the
            // baseline is unchanged.
            foreach (var row in _rows)
            {
                row.CurrentValue = row.PendingValue;
            }

            // Retaking the baseline after save clears all highlights.
            _baselineBlock1 = _svc.GetDecodedBlock(1);
            UpdateBlockBars();
            return true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(owner, ex.Message, T("Ошибка", "Error"), MessageBoxButton.OK, MessageBoxImage.Error);
            return false;
        }
    }

    private void Language_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not MenuItem item || item.Tag is not string tag)
        {
            return;
        }

        // Any tag other than "ru", in any letter case, selects English and is stored as "en".
        var selected = tag.ToLowerInvariant() == "ru" ? UiLang.Ru : UiLang.En;
        AppSettings.SaveLanguage(tag.ToLowerInvariant() == "ru" ? "ru" : "en");
        ApplyUiLanguage(selected);
        (Window.GetWindow(this) as MainWindow)?.RefreshLicenseStatus();
    }

    private void UpdateChecks_Click(object sender, RoutedEventArgs e)
    {
        // Тогглит предпочтение проверки обновлений при запуске и сразу обновляет индикатор с галочкой.
        AppSettings.SaveUpdatePreference(!AppSettings.CheckForUpdates);
        RefreshUpdateChecksIndicator();
    }

    private void RefreshUpdateChecksIndicator()
    {
        // Reads the stored preference each time, so the check mark always mirrors
        // AppSettings.CheckForUpdates.
        UpdateChecksMark.Visibility = AppSettings.CheckForUpdates ? Visibility.Visible : Visibility.Collapsed;
    }

    private async void CheckUpdatesNow_Click(object sender, RoutedEventArgs e)
    {
        if (Application.Current is App app)
        {
            // Passed manual: true, as opposed to the check run at startup.
            await app.CheckForUpdatesAsync(Window.GetWindow(this), manual: true);
        }
    }

    /// <summary>
    /// Reapplies the grid headers and table title from the current resources without swapping
    /// dictionaries, using the same steps as ApplyUiLanguage.
    /// </summary>
    private void RefreshLanguageUi()
    {
        if (FindName("GridParams") is DataGrid grid && grid.Columns?.Count >= 3)
        {
            var headerParam = Application.Current.TryFindResource("GridHeader_Parameter");
            var headerValue = Application.Current.TryFindResource("GridHeader_Value");
            if (headerParam != null)
            {
                grid.Columns[1].Header = headerParam;
            }

            if (headerValue != null)
            {
                grid.Columns[2].Header = headerValue;
            }
        }

        if (_lastTable > 0 && FindName("TableTitleText") is TextBlock tt)
        {
            tt.Text = TitleForTable(_lastTable);
        }
    }
}
