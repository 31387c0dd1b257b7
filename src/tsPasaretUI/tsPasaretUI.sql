-- 销售退货浏览条件输入所用的表与数据 (SQLite, 代替套件的 SQL Server)
create table code (code_id varchar(20), code_seq int, code_value1 varchar(50));
insert into code values ('A02003010_2', 1, '正常'), ('A02003010_2', 2, '作废'),
    ('settleway', 1, '现金'), ('settleway', 2, '转账'), ('settleway', 3, '支票'),
    ('A02003010_1', 1, '退款'), ('A02003010_1', 2, '冲应收');

create table employe (employe_no varchar(20), employe_name varchar(50), employe_dept varchar(50), employe_deptNo varchar(20));
insert into employe values ('E01', '张三', '销售部', 'D01'), ('E02', '李四', '财务部', 'D02'), ('E03', '张伟', '采购部', 'D03');

create table depart (depart_no varchar(20), depart_name varchar(50));
insert into depart values ('D01', '销售部'), ('D02', '财务部'), ('D03', '采购部');

create table tsellret (tsellret_no varchar(20), tsellret_state int, tsellret_type int, tsellret_clearing int, tsellret_employe varchar(20),
    tsellret_depart varchar(20), tsellret_made varchar(20), tsellret_approve varchar(20), tsellret_date varchar(19), tsellret_time varchar(19));
insert into tsellret values
    ('R0101', 1, 1, 1, 'E01', 'D01', 'E02', 'E02', '2026-12-01 09:00:00', '2026-12-02 10:00:00'),
    ('R0102', 1, 2, 2, 'E03', 'D03', 'E01', 'E02', '2026-12-15 14:30:00', '2026-12-16 09:00:00'),
    ('R0103', 2, 1, 1, 'E01', 'D01', 'E01', 'E02', '2026-12-20 11:00:00', '2026-12-21 11:00:00'),
    ('R0104', 1, 1, 1, 'E02', 'D02', 'E02', 'E01', '2026-12-31 16:45:00', '2026-12-31 17:00:00'),
    ('R0201', 1, 1, 1, 'E01', 'D01', 'E02', 'E02', '2026-11-28 10:00:00', '2026-11-29 10:00:00');

create table menu (menu_id varchar(20), menu_table varchar(50));
insert into menu values ('A02003050', 'tsellret'), ('B02000000', 'employe'), ('B04015000', 'depart');
