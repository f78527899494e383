/// <summary>
/// Holds named integer constants for use inside the assembly; the class is internal and static, so
/// it has no instances and is not visible to other assemblies. Every constant's value equals the
/// number in its name, so EQUESTID_827 is 827. Because the names are distinct, the values are
/// distinct too, which lets them serve together as case labels in one switch. The declarations are
/// not in numeric order and the numbering has gaps, so neither a constant's position in the file
/// nor its neighbour's value tells anything about it. Each value is a const, so it is copied into
/// the code that uses it when that code is compiled.
/// </summary>
internal static class EquestId {

/// <summary>
/// The lowest run covers 1 through 50 but skips 4, 6 and 19, so code that needs one of those
/// numbers gets no constant from this class.
/// </summary>
public const int EQUESTID_1 = 1;
public const int EQUESTID_2 = 2;
public const int EQUESTID_3 = 3;
/// <summary>
/// 5 follows 3 directly because there is no EQUESTID_4.
/// </summary>
public const int EQUESTID_5 = 5;
public const int EQUESTID_7 = 7;
public const int EQUESTID_8 = 8;
public const int EQUESTID_9 = 9;
public const int EQUESTID_10 = 10;
public const int EQUESTID_11 = 11;
public const int EQUESTID_12 = 12;
public const int EQUESTID_13 = 13;
public const int EQUESTID_14 = 14;
public const int EQUESTID_15 = 15;
public const int EQUESTID_16 = 16;
public const int EQUESTID_17 = 17;
public const int EQUESTID_18 = 18;
/// <summary>
/// There is no EQUESTID_19, so 18 is followed by 20.
/// </summary>
public const int EQUESTID_20 = 20;
public const int EQUESTID_21 = 21;
public const int EQUESTID_22 = 22;
public const int EQUESTID_23 = 23;
public const int EQUESTID_24 = 24;
public const int EQUESTID_25 = 25;
public const int EQUESTID_26 = 26;
public const int EQUESTID_27 = 27;
public const int EQUESTID_28 = 28;
public const int EQUESTID_29 = 29;
public const int EQUESTID_30 = 30;
public const int EQUESTID_31 = 31;
public const int EQUESTID_32 = 32;
public const int EQUESTID_33 = 33;
public const int EQUESTID_34 = 34;
public const int EQUESTID_35 = 35;
public const int EQUESTID_36 = 36;
public const int EQUESTID_37 = 37;
public const int EQUESTID_38 = 38;
public const int EQUESTID_39 = 39;
public const int EQUESTID_40 = 40;
public const int EQUESTID_41 = 41;
public const int EQUESTID_42 = 42;
public const int EQUESTID_43 = 43;
public const int EQUESTID_44 = 44;
public const int EQUESTID_45 = 45;
public const int EQUESTID_46 = 46;
public const int EQUESTID_47 = 47;
public const int EQUESTID_48 = 48;
public const int EQUESTID_49 = 49;
public const int EQUESTID_50 = 50;
/// <summary>
/// Values jump from 50 to 500, and nothing from 51 to 499 is defined here. The 500 run goes up to
/// 545 and skips 518.
/// </summary>
public const int EQUESTID_500 = 500;
public const int EQUESTID_501 = 501;
public const int EQUESTID_502 = 502;
public const int EQUESTID_503 = 503;
public const int EQUESTID_504 = 504;
public const int EQUESTID_505 = 505;
public const int EQUESTID_506 = 506;
public const int EQUESTID_507 = 507;
public const int EQUESTID_508 = 508;
public const int EQUESTID_509 = 509;
public const int EQUESTID_510 = 510;
public const int EQUESTID_511 = 511;
public const int EQUESTID_512 = 512;
public const int EQUESTID_513 = 513;
public const int EQUESTID_514 = 514;
public const int EQUESTID_515 = 515;
public const int EQUESTID_516 = 516;
public const int EQUESTID_517 = 517;
/// <summary>
/// 518 is absent, so this entry follows EQUESTID_517.
/// </summary>
public const int EQUESTID_519 = 519;
public const int EQUESTID_520 = 520;
public const int EQUESTID_521 = 521;
public const int EQUESTID_522 = 522;
public const int EQUESTID_523 = 523;
public const int EQUESTID_524 = 524;
public const int EQUESTID_525 = 525;
public const int EQUESTID_526 = 526;
public const int EQUESTID_527 = 527;
public const int EQUESTID_528 = 528;
public const int EQUESTID_529 = 529;
public const int EQUESTID_530 = 530;
public const int EQUESTID_531 = 531;
public const int EQUESTID_532 = 532;
public const int EQUESTID_533 = 533;
public const int EQUESTID_534 = 534;
public const int EQUESTID_535 = 535;
public const int EQUESTID_536 = 536;
public const int EQUESTID_537 = 537;
public const int EQUESTID_538 = 538;
public const int EQUESTID_539 = 539;
public const int EQUESTID_540 = 540;
public const int EQUESTID_541 = 541;
public const int EQUESTID_542 = 542;
public const int EQUESTID_543 = 543;
public const int EQUESTID_544 = 544;
public const int EQUESTID_545 = 545;
/// <summary>
/// From here on the declaration order no longer follows the values: 800 to 804 and 827 come before
/// the 600 run. A new constant cannot be placed by assuming the list is sorted.
/// </summary>
public const int EQUESTID_800 = 800;
public const int EQUESTID_801 = 801;
public const int EQUESTID_802 = 802;
public const int EQUESTID_803 = 803;
public const int EQUESTID_804 = 804;
/// <summary>
/// 827 sits between 804 and 600, although 805 to 826 are declared much later.
/// </summary>
public const int EQUESTID_827 = 827;
/// <summary>
/// The 600 run is interleaved: 610, 611 and 603 come after 615, and 627, 618 and 619 come after
/// 630. Every value is written out explicitly, so reordering these lines changes nothing.
/// </summary>
public const int EQUESTID_600 = 600;
public const int EQUESTID_601 = 601;
public const int EQUESTID_602 = 602;
public const int EQUESTID_604 = 604;
public const int EQUESTID_605 = 605;
public const int EQUESTID_606 = 606;
public const int EQUESTID_607 = 607;
public const int EQUESTID_608 = 608;
public const int EQUESTID_609 = 609;
public const int EQUESTID_612 = 612;
public const int EQUESTID_613 = 613;
public const int EQUESTID_614 = 614;
public const int EQUESTID_615 = 615;
public const int EQUESTID_610 = 610;
public const int EQUESTID_611 = 611;
/// <summary>
/// 603 is declared after 611 rather than between 602 and 604, and its value is still 603.
/// </summary>
public const int EQUESTID_603 = 603;
public const int EQUESTID_616 = 616;
public const int EQUESTID_617 = 617;
public const int EQUESTID_620 = 620;
public const int EQUESTID_621 = 621;
public const int EQUESTID_622 = 622;
public const int EQUESTID_623 = 623;
public const int EQUESTID_624 = 624;
public const int EQUESTID_625 = 625;
public const int EQUESTID_626 = 626;
public const int EQUESTID_628 = 628;
public const int EQUESTID_629 = 629;
public const int EQUESTID_630 = 630;
public const int EQUESTID_627 = 627;
public const int EQUESTID_618 = 618;
public const int EQUESTID_619 = 619;
public const int EQUESTID_631 = 631;
public const int EQUESTID_632 = 632;
public const int EQUESTID_633 = 633;
public const int EQUESTID_634 = 634;
public const int EQUESTID_635 = 635;
public const int EQUESTID_636 = 636;
public const int EQUESTID_637 = 637;
public const int EQUESTID_638 = 638;
public const int EQUESTID_641 = 641;
public const int EQUESTID_642 = 642;
/// <summary>
/// 653 to 658 are declared before 639, 652, 650 and 651. 640 and 643 to 649 have no constant.
/// </summary>
public const int EQUESTID_653 = 653;
public const int EQUESTID_654 = 654;
public const int EQUESTID_655 = 655;
public const int EQUESTID_656 = 656;
public const int EQUESTID_657 = 657;
public const int EQUESTID_658 = 658;
public const int EQUESTID_639 = 639;
public const int EQUESTID_652 = 652;
public const int EQUESTID_650 = 650;
public const int EQUESTID_651 = 651;
/// <summary>
/// The 700 run omits values such as 708, 709, 720 and 731. It also has 811, 814 and several 800s
/// mixed in further down.
/// </summary>
public const int EQUESTID_700 = 700;
public const int EQUESTID_701 = 701;
public const int EQUESTID_702 = 702;
public const int EQUESTID_703 = 703;
public const int EQUESTID_705 = 705;
public const int EQUESTID_706 = 706;
public const int EQUESTID_707 = 707;
public const int EQUESTID_711 = 711;
public const int EQUESTID_712 = 712;
public const int EQUESTID_714 = 714;
public const int EQUESTID_716 = 716;
public const int EQUESTID_718 = 718;
public const int EQUESTID_719 = 719;
public const int EQUESTID_721 = 721;
public const int EQUESTID_722 = 722;
public const int EQUESTID_724 = 724;
public const int EQUESTID_736 = 736;
public const int EQUESTID_738 = 738;
public const int EQUESTID_739 = 739;
/// <summary>
/// 704 and 710 appear well after 703 and 711, the values next to them.
/// </summary>
public const int EQUESTID_704 = 704;
public const int EQUESTID_710 = 710;
public const int EQUESTID_726 = 726;
public const int EQUESTID_713 = 713;
public const int EQUESTID_717 = 717;
public const int EQUESTID_715 = 715;
public const int EQUESTID_725 = 725;
public const int EQUESTID_727 = 727;
public const int EQUESTID_728 = 728;
public const int EQUESTID_737 = 737;
public const int EQUESTID_747 = 747;
public const int EQUESTID_748 = 748;
public const int EQUESTID_749 = 749;
public const int EQUESTID_750 = 750;
/// <summary>
/// 811 and 814 are placed inside the 700 run, and that position has no effect on their values.
/// </summary>
public const int EQUESTID_811 = 811;
public const int EQUESTID_814 = 814;
public const int EQUESTID_729 = 729;
public const int EQUESTID_730 = 730;
public const int EQUESTID_732 = 732;
public const int EQUESTID_733 = 733;
public const int EQUESTID_734 = 734;
public const int EQUESTID_735 = 735;
public const int EQUESTID_815 = 815;
public const int EQUESTID_821 = 821;
public const int EQUESTID_825 = 825;
public const int EQUESTID_828 = 828;
/// <summary>
/// From here the values range from 805 to 1029 in no numeric order. 1029 is the largest value in
/// the class, and the list ends with 977.
/// </summary>
public const int EQUESTID_1025 = 1025;
public const int EQUESTID_939 = 939;
public const int EQUESTID_940 = 940;
public const int EQUESTID_1022 = 1022;
public const int EQUESTID_908 = 908;
public const int EQUESTID_1029 = 1029;
public const int EQUESTID_890 = 890;
public const int EQUESTID_916 = 916;
/// <summary>
/// 843 sits among values from 810 to 851. The 800s from here to 855 are not sorted either.
/// </summary>
public const int EQUESTID_843 = 843;
public const int EQUESTID_810 = 810;
public const int EQUESTID_851 = 851;
public const int EQUESTID_849 = 849;
public const int EQUESTID_813 = 813;
public const int EQUESTID_812 = 812;
public const int EQUESTID_819 = 819;
public const int EQUESTID_823 = 823;
public const int EQUESTID_846 = 846;
public const int EQUESTID_805 = 805;
public const int EQUESTID_806 = 806;
public const int EQUESTID_808 = 808;
public const int EQUESTID_807 = 807;
public const int EQUESTID_816 = 816;
public const int EQUESTID_817 = 817;
public const int EQUESTID_836 = 836;
public const int EQUESTID_820 = 820;
public const int EQUESTID_853 = 853;
public const int EQUESTID_845 = 845;
public const int EQUESTID_826 = 826;
public const int EQUESTID_837 = 837;
public const int EQUESTID_869 = 869;
public const int EQUESTID_830 = 830;
public const int EQUESTID_874 = 874;
public const int EQUESTID_880 = 880;
public const int EQUESTID_867 = 867;
public const int EQUESTID_847 = 847;
public const int EQUESTID_822 = 822;
public const int EQUESTID_871 = 871;
public const int EQUESTID_884 = 884;
public const int EQUESTID_876 = 876;
public const int EQUESTID_893 = 893;
public const int EQUESTID_854 = 854;
public const int EQUESTID_856 = 856;
public const int EQUESTID_848 = 848;
public const int EQUESTID_840 = 840;
public const int EQUESTID_838 = 838;
public const int EQUESTID_839 = 839;
public const int EQUESTID_850 = 850;
public const int EQUESTID_841 = 841;
public const int EQUESTID_809 = 809;
public const int EQUESTID_831 = 831;
public const int EQUESTID_834 = 834;
public const int EQUESTID_832 = 832;
public const int EQUESTID_835 = 835;
public const int EQUESTID_833 = 833;
public const int EQUESTID_883 = 883;
public const int EQUESTID_842 = 842;
public const int EQUESTID_852 = 852;
public const int EQUESTID_824 = 824;
public const int EQUESTID_872 = 872;
public const int EQUESTID_855 = 855;
public const int EQUESTID_829 = 829;
public const int EQUESTID_844 = 844;
/// <summary>
/// 920 and 921 appear here, while 922 to 924 come a few lines later, so values that are close need
/// not be declared close together.
/// </summary>
public const int EQUESTID_920 = 920;
public const int EQUESTID_875 = 875;
public const int EQUESTID_921 = 921;
public const int EQUESTID_889 = 889;
public const int EQUESTID_896 = 896;
public const int EQUESTID_870 = 870;
public const int EQUESTID_910 = 910;
public const int EQUESTID_909 = 909;
public const int EQUESTID_882 = 882;
public const int EQUESTID_897 = 897;
public const int EQUESTID_894 = 894;
public const int EQUESTID_907 = 907;
public const int EQUESTID_888 = 888;
public const int EQUESTID_922 = 922;
public const int EQUESTID_923 = 923;
public const int EQUESTID_924 = 924;
/// <summary>
/// The 900s from 946 to 977 are in no order: 982 comes before 951, and 997 before 974.
/// </summary>
public const int EQUESTID_946 = 946;
public const int EQUESTID_943 = 943;
public const int EQUESTID_937 = 937;
public const int EQUESTID_941 = 941;
public const int EQUESTID_948 = 948;
public const int EQUESTID_932 = 932;
public const int EQUESTID_982 = 982;
public const int EQUESTID_951 = 951;
public const int EQUESTID_978 = 978;
public const int EQUESTID_997 = 997;
public const int EQUESTID_974 = 974;
public const int EQUESTID_958 = 958;
public const int EQUESTID_973 = 973;
public const int EQUESTID_959 = 959;
public const int EQUESTID_969 = 969;
public const int EQUESTID_933 = 933;
public const int EQUESTID_983 = 983;
public const int EQUESTID_966 = 966;
/// <summary>
/// 1002 is one of four values above 1000, along with 1022, 1025 and 1029.
/// </summary>
public const int EQUESTID_1002 = 1002;
public const int EQUESTID_977 = 977;
}
